/*
 * Tests the ubb method of ubbcode, which turns UBB-style markup into HTML. Each test passes text
 * through the Ubb helper and compares the result with the expected HTML, either whole or as a
 * start, end or inner part. The cases cover escaping, smileys, script words, links, images, text
 * formatting, code and quote tables, and media embeds. The helper builds a new ubbcode on every
 * call, so the cases share no instance.
 */
using Xunit;

namespace ubbchange.Tests
{
    public class UbbCodeTests
    {
        /// <summary>
        /// The cast throws InvalidCastException if ubb returns an object that is not a string.
        /// </summary>
        static string Ubb(string text) => (string)new ubbcode().ubb(text);

        [Fact]
        public void EscapesHtmlAndLineBreaks()
        {
            // Traced: a space becomes one &nbsp; and a tab two, \r and [enter] each become <BR>,
            // \n and \f become numeric references, and the & of an existing "&#60;" is escaped
            // again, so it stays literal text.
            Assert.Equal("a&lt;b&gt;&nbsp;c&nbsp;&nbsp;d&quot;e&apos;f<BR>g<BR>h&#10;i&#12;j&amp;#60;k", Ubb("a<b> c\td\"e'f\rg[enter]h\ni\fj&#60;k"));
        }

        [Fact]
        public void EmptyTextGivesEmptyHtml()
        {
            Assert.Equal("", Ubb(""));
        }

        [Fact]
        public void TurnsSmileysIntoImages()
        {
            // The [em12] form maps into an em subfolder, while the symbol forms map to em0–em9.
            string Img(string n) => "<img src=image/" + n + ".gif border=0 align=absmiddle>";
            // The input separates smileys with spaces, and each space becomes &nbsp;, so joining
            // the images with &nbsp; gives the whole expected output.
            Assert.Equal(string.Join("&nbsp;", Img("em1"), Img("em2"), Img("em3"), Img("em4"), Img("em5"), Img("em6"), Img("em7"), Img("em8"), Img("em9"), Img("em0"), Img("em/em12")),
                Ubb(":) :( :o :D ;) :p :cool: :mad: :eek: :?: [em12]"));
            // the ';' that ends an escaped character is no wink
            Assert.Equal("alert(&apos;x&apos;)&nbsp;(&nbsp;y&nbsp;)&nbsp;ok&nbsp;" + Img("em5"), Ubb("alert('x') ( y ) ok ;)"));
        }

        [Fact]
        public void NeutralisesScriptWords()
        {
            // Matching ignores case: VALUE is found and written back in lower case, while onLoad
            // keeps its capital.
            Assert.Equal("&#106ava&#115cript&nbsp;&#106&#115cript:&nbsp;&#106s:&nbsp;&#118b&#115cript:&nbsp;&#118bs:&nbsp;&#118alue&nbsp;about&#58&nbsp;file&#58&nbsp;documents&#46cookie&nbsp;&#111nclick&nbsp;&#111nLoad&nbsp;&#111nmouseover&nbsp;&#115cript",
                Ubb("javascript jscript: js: vbscript: vbs: VALUE about: file: document.cookie onclick onLoad onmouseover script"));
        }

        /// <summary>
        /// The expected markup differs by form: [url] writes TARGET in capitals, a bare link at the
        /// start puts href first, and a link after other text puts target first. An &amp; inside
        /// the link becomes &amp;amp; in both href and text, and the link ends at a space.
        /// </summary>
        [Theory]
        [InlineData("[url]http://a.com[/url]", "<a href=http://a.com TARGET=_blank>http://a.com</a>")]
        [InlineData("[url=http://b.com]B[/url]", "<a href=http://b.com target=_blank>B</a>")]
        [InlineData("[email]x@y.z[/email]", "<a href=mailto:x@y.z TARGET=_blank>x@y.z</a>")]
        [InlineData("http://a.com", "<a href=http://a.com target=_blank>http://a.com</a>")]
        [InlineData("http://a.com/x now", "<a href=http://a.com/x target=_blank>http://a.com/x</a>&nbsp;now")]
        [InlineData("see http://a.com/x", "see&nbsp;<a target=_blank href=http://a.com/x>http://a.com/x</a>")]
        [InlineData("see http://a.com/x now", "see&nbsp;<a target=_blank href=http://a.com/x>http://a.com/x</a>&nbsp;now")]
        [InlineData("go http://a.com/?a=1&b=2 ok", "go&nbsp;<a target=_blank href=http://a.com/?a=1&amp;b=2>http://a.com/?a=1&amp;b=2</a>&nbsp;ok")]
        [InlineData("hi\rhttp://a.com/?a=1&b=2", "hi<BR><a target=_blank href=http://a.com/?a=1&amp;b=2>http://a.com/?a=1&amp;b=2</a>")]
        public void TurnsLinksIntoAnchors(string text, string html)
        {
            Assert.Equal(html, Ubb(text));
        }

        [Fact]
        public void ImageIsLinkedOnce()
        {
            // The image sits inside one anchor to its own address.
            Assert.StartsWith("<br><a onfocus=this.blur() href=http://c.com/i.png target=_blank><IMG SRC=http://c.com/i.png border=0 ", Ubb("[img]http://c.com/i.png[/img]"));
            // The onload handler narrows an image wider than the screen width minus 333.
            Assert.EndsWith(" onload='javascript:if(this.width>screen.width-333)this.width=screen.width-333'></a>", Ubb("[img]http://c.com/i.png[/img]"));
        }

        [Theory]
        [InlineData("[b]b[/b][i]i[/i][u]u[/u]", "<b>b</b><i>i</i><u>u</u>")]
        [InlineData("[color=red]c[/color][size=3]s[/size][font=Arial]f[/font]", "<font color=red>c</font><font size=3>s</font><font face=Arial>f</font>")]
        [InlineData("[center]m[/center][shadow=red,2]h[/shadow]", "<center>m</center><span style=filter: Shadow(Color=red, Direction=2)>h</span>")]
        [InlineData("[fly]y[/fly][move]v[/move]", "<marquee width=80% behavior=alternate scrollamount=3>y</marquee><marquee scrollamount=3>v</marquee>")]
        [InlineData("[size=9]n[/size]", "[size=9]n[/size]")]
        [InlineData("[b]1[/b][b]2[/b][i]3[/i][i]4[/i][u]5[/u][u]6[/u]", "<b>1</b><b>2</b><i>3</i><i>4</i><u>5</u><u>6</u>")]
        public void FormatsText(string text, string html)
        {
            Assert.Equal(html, Ubb(text));
        }

        [Fact]
        public void CodeAndQuoteBecomeTables()
        {
            Assert.EndsWith("<tr><td>k</td></tr></table>", Ubb("[code]k[/code]"));
            // QUOTE output ends with two closing table tags and a <br>.
            Assert.EndsWith("<TR><TD>q</table></table><br>", Ubb("[QUOTE]q[/QUOTE]"));
            // Repeated code and QUOTE blocks must leave no bracket behind.
            Assert.DoesNotContain("[", Ubb("[code]k[/code][code]l[/code][QUOTE]q[/QUOTE][QUOTE]r[/QUOTE]"));
        }

        [Theory]
        [InlineData("[falsh]a.swf[/falsh]", "width=500 height=400><PARAM NAME=movie VALUE=a.swf>")]
        [InlineData("[falsh=300,200]b.swf[/falsh]", "width=300 height=200><PARAM NAME=movie VALUE=b.swf>")]
        [InlineData("[DIR=300,200]c.dcr[/DIR]", "width=300 height=200><param name=src value=c.dcr>")]
        [InlineData("[rm=300,200]d.rm[/rm]", "width=300 height=200><PARAM NAME=SRC VALUE=d.rm>")]
        [InlineData("[mp=300,200]e.wmv[/mp]", "width=300 height=200 ><param name=ShowStatusBar value=-1><param name=Filename value=e.wmv>")]
        [InlineData("[qt=300,200]f.mov[/qt]", "<embed src=f.mov width=300 height=200 ")]
        public void EmbedsMedia(string text, string part)
        {
            // Only the sized, sourced part of the long embed markup is checked.
            Assert.Contains(part, Ubb(text));
        }
    }
}
