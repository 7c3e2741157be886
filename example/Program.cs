using System;
using System.Text;
using ubbchange;

// Reads UBB text from standard input, less the line end that closes it, and writes its HTML to standard output.
Console.InputEncoding = Encoding.UTF8;
Console.OutputEncoding = Encoding.UTF8;
Console.Write(new ubbcode().ubb(Console.In.ReadToEnd().TrimEnd('\r', '\n')));
