/*
 * Converts bracket-tag markup in a user's text into an HTML fragment through one fixed chain of
 * replacements. The single method first escapes characters that HTML treats specially. It then
 * maps smiley codes to images and rewrites a list of script-related words. Only after that does it
 * expand tags such as [url], [b] or [QUOTE] into HTML elements and embedded objects. Each pass
 * works on the output of the one before, so the order of the statements decides what later passes
 * can still see, and nothing is kept between calls.
 */
using System;
using Microsoft.VisualBasic;


namespace ubbchange 

{
	public class ubbcode
	{
	

		public ubbcode()
		{
		}

        /// <summary>
        /// The return type is object, but every path returns a string. An empty input is returned
        /// unchanged before any pass runs.
        /// </summary>
        public object ubb(string vstr)
        {
            if (vstr == "") return vstr;
            // '&' has to be escaped first. Doing it after the next lines would turn their '&lt;'
            // into '&amp;lt;'.
            vstr = Strings.Replace(vstr, "&", "&amp;", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, "<", "&lt;", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, ">", "&gt;", 1, -1, CompareMethod.Binary);
            // Spaces and tabs become &nbsp;, so from here on a typed space looks like an entity.
            // This is why the ';)' smiley and the bare-URL patterns below avoid matching through
            // '&name;' sequences.
            vstr = Strings.Replace(vstr, " ", "&nbsp;", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, "\t", "&nbsp;&nbsp;", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, "\"", "&quot;", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, "'", "&apos;", 1, -1, CompareMethod.Binary);
            // Only '\r' becomes a line break here, and '\n' stays raw until the end of the method.
            // Patterns built on '.' therefore stop at a '\n', while the '[^\[]' classes can still
            // run across it.
            vstr = Strings.Replace(vstr, "\r", "<BR>", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, "[enter]", "<BR>", 1, -1, CompareMethod.Binary);
            // Smiley codes are matched literally and case-sensitively on the already escaped text,
            // so only the exact spellings shown are converted.
            vstr = Strings.Replace(vstr, ":)", "<img src=image/em1.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, ":(", "<img src=image/em2.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, ":o", "<img src=image/em3.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, ":D", "<img src=image/em4.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            // The lookbehind skips ';)' when it closes an entity. For example, "x )" has become
            // "x&nbsp;)", and without the lookbehind its ";)" would turn into a smiley.
            vstr = System.Text.RegularExpressions.Regex.Replace(vstr, "(?<!&[a-z]+);\\)", "<img src=image/em5.gif border=0 align=absmiddle>");
            vstr = Strings.Replace(vstr, ":p", "<img src=image/em6.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, ":cool:", "<img src=image/em7.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, ":mad:", "<img src=image/em8.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, ":eek:", "<img src=image/em9.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, ":?:", "<img src=image/em0.gif border=0 align=absmiddle>", 1, -1, CompareMethod.Binary);
            // This case-insensitive option is shared by the keyword passes. The tag patterns
            // further down are built without it and are case-sensitive.
            System.Text.RegularExpressions.RegexOptions ic = System.Text.RegularExpressions.RegexOptions.IgnoreCase;
            // Each keyword pass replaces one letter with a numeric character reference or swaps
            // its colon or dot. These passes run before any tag is expanded, so markup that later
            // templates insert is not rewritten by them.
            System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex("javascript", ic);
            vstr = r1.Replace(vstr, "&#106avascript");
            r1 = new System.Text.RegularExpressions.Regex("jscript:", ic);
            vstr = r1.Replace(vstr, "&#106script:");
            r1 = new System.Text.RegularExpressions.Regex("js:", ic);
            vstr = r1.Replace(vstr, "&#106s:");
            // Matches anywhere inside words too: "evaluate" becomes "e&#118aluate".
            r1 = new System.Text.RegularExpressions.Regex("value", ic);
            vstr = r1.Replace(vstr, "&#118alue");
            r1 = new System.Text.RegularExpressions.Regex("about:", ic);
            vstr = r1.Replace(vstr, "about&#58");
            r1 = new System.Text.RegularExpressions.Regex("file:", ic);
            vstr = r1.Replace(vstr, "file&#58");
            r1 = new System.Text.RegularExpressions.Regex("document.cookie", ic);
            vstr = r1.Replace(vstr, "documents&#46cookie");
            r1 = new System.Text.RegularExpressions.Regex("vbscript:", ic);
            vstr = r1.Replace(vstr, "&#118bscript:");
            r1 = new System.Text.RegularExpressions.Regex("vbs:", ic);
            vstr = r1.Replace(vstr, "&#118bs:");
            // Group 2 keeps the event suffix in its typed case, so "onClick" becomes
            // "&#111nClick". Matches inside ordinary words also change, as "monkey" becomes
            // "m&#111nkey".
            r1 = new System.Text.RegularExpressions.Regex("(on(mouse|exit|error|click|key|load|focus|blur|change|submit|select|abort|unload|dblclick|resize|scroll|begin|end))", ic);
            vstr = r1.Replace(vstr, "&#111n$2");
            // This runs after the specific keyword passes and hits their output again.
            // "JavaScript" becomes "&#106avascript" above and then "&#106ava&#115cript" here.
            r1 = new System.Text.RegularExpressions.Regex("script", ic);
            vstr = r1.Replace(vstr, "&#115cript");

            r1 = new System.Text.RegularExpressions.Regex("\\[url\\](http|https|ftp):\\/\\/(.[^\\[]*)\\[\\/url\\]");
            vstr = r1.Replace(vstr, "<a href=$1://$2 TARGET=_blank>$1://$2</a>");
            r1 = new System.Text.RegularExpressions.Regex("\\[email\\](.[^\\[]*)\\[\\/email\\]");
            vstr = r1.Replace(vstr, "<a href=mailto:$1 TARGET=_blank>$1</a>");
            r1 = new System.Text.RegularExpressions.Regex("\\[img\\](http|https|ftp):\\/\\/(.[^\\[]*)\\[\\/img\\]");
            vstr = r1.Replace(vstr, "<br><a onfocus=this.blur() href=$1://$2 target=_blank><IMG SRC=$1://$2 border=0 alt=按此在新窗口浏览图片 onload='javascript:if(this.width>screen.width-333)this.width=screen.width-333'></a>");
            // Only http addresses are accepted in the [url=...] form. Group 2 becomes the link
            // text.
            r1 = new System.Text.RegularExpressions.Regex("\\[url=(http:\\/\\/.[^\\[]*)\\](.[^\\[]*)(\\[\\/url\\])");
            vstr = r1.Replace(vstr, "<a href=$1 target=_blank>$2</a>");
            // Without Multiline, '^' anchors to the start of the whole text. The lookahead ends
            // the URL at an entity such as "&nbsp;", while "&amp;" is allowed through by the
            // second branch.
            r1 = new System.Text.RegularExpressions.Regex("^(http://((?!&[a-z]+;)[A-Za-z0-9\\./=\\?%\\-&_~`@':+!]|&amp;)+)");
            vstr = r1.Replace(vstr, "<a href=$1 target=_blank>$1</a>");
            r1 = new System.Text.RegularExpressions.Regex("(http://([A-Za-z0-9\\./=\\?%\\-&_~`@':+!]|&amp;)+)$");
            vstr = r1.Replace(vstr, "<a target=_blank href=$1>$1</a>");
            // The character before the URL must not be '>' or '='. This skips addresses already
            // placed in href= values or in link text by the passes above.
            r1 = new System.Text.RegularExpressions.Regex("([^>=])(http://((?!&[a-z]+;)[A-Za-z0-9\\./=\\?%\\-&_~`@':+!]|&amp;)+)");
            vstr = r1.Replace(vstr, "$1<a target=_blank href=$2>$2</a>");
            r1 = new System.Text.RegularExpressions.Regex("\\[color=(.[^\\[]*)\\](.[^\\[]*)\\[\\/color\\]");
            vstr = r1.Replace(vstr, "<font color=$1>$2</font>");
            r1 = new System.Text.RegularExpressions.Regex("\\[u\\](.*?)\\[\\/u\\]");
            vstr = r1.Replace(vstr, "<u>$1</u>");

            r1 = new System.Text.RegularExpressions.Regex("\\[b\\](.*?)\\[\\/b\\]");
            vstr = r1.Replace(vstr, "<b>$1</b>");
            r1 = new System.Text.RegularExpressions.Regex("\\[i\\](.*?)\\[\\/i\\]");
            vstr = r1.Replace(vstr, "<i>$1</i>");
            // Greedy, so "[fly]a[/fly] b [fly]c[/fly]" on one line becomes a single marquee
            // containing "a[/fly] b [fly]c".
            r1 = new System.Text.RegularExpressions.Regex("\\[fly\\](.*)\\[\\/fly\\]");
            vstr = r1.Replace(vstr, "<marquee width=80% behavior=alternate scrollamount=3>$1</marquee>");
            // "[shadow=#ff0000,2]hi[/shadow]" gives Color=#ff0000 and Direction=2. A bare
            // "[shadow]" leaves both values empty, and only lowercase hex letters are matched.
            r1 = new System.Text.RegularExpressions.Regex("\\[shadow=*(#*[a-z0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/shadow\\]");
            vstr = r1.Replace(vstr, "<span style=filter: Shadow(Color=$1, Direction=$2)>$3</span>");
            r1 = new System.Text.RegularExpressions.Regex("\\[code\\](.*?)\\[\\/code\\]");
            vstr = r1.Replace(vstr, "<table width=80% border=0 cellpadding=2 cellspacing=0 bgcolor=#99FFCC style=border:1px solid #000000;font-size:9pt;font-family:tahoma><tr><td>$1</td></tr></table>");
            r1 = new System.Text.RegularExpressions.Regex("(\\[falsh\\])(.*?)(\\[\\/falsh\\])");
            vstr = r1.Replace(vstr, "<OBJECT codeBase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 width=500 height=400><PARAM NAME=movie VALUE=$2><PARAM NAME=quality VALUE=high><embed src=$2 quality=high pluginspage='http://www.macromedia.com/go/getflashplayer' type='application/x-shockwave-flash' width=500 height=400>$2</embed></OBJECT>");
            r1 = new System.Text.RegularExpressions.Regex("(\\[falsh=*([0-9]*),*([0-9]*)\\])(.*?)(\\[\\/falsh\\])");
            vstr = r1.Replace(vstr, "<a href=$4 TARGET=_blank><IMG SRC=image/swf.gif border=0 alt=点击开新窗口欣赏该FLASH动画!> [全屏欣赏]</a><br><br><OBJECT codeBase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0 classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 width=$2 height=$3><PARAM NAME=movie VALUE=$4><PARAM NAME=quality VALUE=high><param name=menu value=false><embed src=$4 quality=high menu=false pluginspage='http://www.macromedia.com/go/getflashplayer' type='application/x-shockwave-flash' width=$2 height=$3>$4</embed></OBJECT>");
            // As in the [rm], [mp] and [qt] passes, width and height are optional and come out
            // empty when omitted.
            r1 = new System.Text.RegularExpressions.Regex("\\[DIR=*([0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/DIR]");
            vstr = r1.Replace(vstr, "<object classid=clsid:166B1BCA-3F9C-11CF-8075-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/director/sw.cab#version=7,0,2,0 width=$1 height=$2><param name=src value=$3><embed src=$3 pluginspage=http://www.macromedia.com/shockwave/download/ width=$1 height=$2></embed></object>");
            r1 = new System.Text.RegularExpressions.Regex("\\[rm=*([0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/rm]");
            vstr = r1.Replace(vstr, "<OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=$1 height=$2><PARAM NAME=SRC VALUE=$3><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=32 id=video2 width=$1><PARAM NAME=SRC VALUE=$3><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT>");
            r1 = new System.Text.RegularExpressions.Regex("\\[mp=*([0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/mp]");
            vstr = r1.Replace(vstr, "<object align=middle classid=CLSID:22d6f312-b0f6-11d0-94ab-0080c74c7e95 class=OBJECT id=MediaPlayer width=$1 height=$2 ><param name=ShowStatusBar value=-1><param name=Filename value=$3><embed type=application/x-oleobject codebase=http://activex.microsoft.com/activex/controls/mplayer/en/nsmp2inf.cab#Version=5,1,52,701 flename=mp src=$3  width=$1 height=$2></embed></object>");
            r1 = new System.Text.RegularExpressions.Regex("\\[qt=*([0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/qt]");
            vstr = r1.Replace(vstr, "<embed src=$3 width=$1 height=$2 autoplay=true loop=false controller=true playeveryframe=false cache=false scale=TOFIT bgcolor=#000000 kioskmode=false targetcache=false pluginspage=http://www.apple.com/quicktime/>");
            // Case-sensitive, so only the uppercase [QUOTE] tag is converted.
            r1 = new System.Text.RegularExpressions.Regex("(\\[QUOTE\\])(.*?)(\\[\\/QUOTE\\])");
            vstr = r1.Replace(vstr, "<table cellpadding=0 cellspacing=0 border=1 WIDTH=94% bordercolor=#000000 bgcolor=#7298C6 align=center><tr><td><table width=100% cellpadding=5 cellspacing=1 border=0><TR><TD>$2</table></table><br>");
            r1 = new System.Text.RegularExpressions.Regex("(\\[move\\])(.*)(\\[\\/move\\])");
            vstr = r1.Replace(vstr, "<marquee scrollamount=3>$2</marquee>");
            // Only a single digit from 0 to 5 is accepted. "[size=6]" stays as literal text.
            r1 = new System.Text.RegularExpressions.Regex("\\[size=([0-5]{1})\\](.[^\\[]*)\\[\\/size\\]");
            vstr = r1.Replace(vstr, "<font size=$1>$2</font>");
            // Group 1 runs to the last ']' before the next '['. In "[font=Arial]a]b[/font]", the
            // face is "Arial]a" and the text is "b".
            r1 = new System.Text.RegularExpressions.Regex("\\[font=(.[^\\[]*)\\](.[^\\[]*)\\[\\/font\\]");
            vstr = r1.Replace(vstr, "<font face=$1>$2</font>");
            r1 = new System.Text.RegularExpressions.Regex("\\[center\\](.+)\\[\\/center\\]");
            vstr = r1.Replace(vstr, "<center>$1</center>");
            // Runs after every other tag. "[em12]" becomes image/em/em12.gif.
            r1 = new System.Text.RegularExpressions.Regex("(\\[em(.[^\\[]*)\\])");
            vstr = r1.Replace(vstr, "<img src=image/em/em$2.gif border=0 align=absmiddle>");
            // Newlines are encoded last, so every pattern above saw them raw.
            vstr = Strings.Replace(vstr, "\n", "&#10;", 1, -1, CompareMethod.Binary);
            vstr = Strings.Replace(vstr, "\f", "&#12;", 1, -1, CompareMethod.Binary);
            return vstr;
        }
	}

}
