/*
 * Checks how PublicMethod.UrlStr and PublicMethod.checkUrl turn typed text into an address, one
 * case per assertion.
 */
using System;
using Xunit;

namespace Syvonia.Tests
{
    /// <summary>
    /// The rules by which the address bar, the home button and new tabs turn text into an address.
    /// </summary>
    public class PublicMethodTests
    {
        [Fact]
        public void UrlStr_AddsHttpOnlyWhereThereIsNoSchemeAndNoLocalFile()
        {
            Assert.Equal("http://www.example.com/a?b=1", PublicMethod.UrlStr("www.example.com/a?b=1"));
            Assert.Equal("https://example.com/", PublicMethod.UrlStr("https://example.com/"));
            Assert.Equal("about:blank", PublicMethod.UrlStr("about:blank"));
            // A path under _AppStrUrl counts as a local file and comes back unchanged.
            string file = PublicMethod._AppStrUrl + "Html/WelcomeYou.html";
            Assert.Equal(file, PublicMethod.UrlStr(file));
        }

        [Fact]
        public void CheckUrl_SyvoNiaHomeIsTheWelcomePage()
        {
            // The SyvoNiaHome keyword becomes a file URI for the welcome page.
            Uri home = PublicMethod.checkUrl("SyvoNiaHome");
            Assert.True(home.IsFile);
            Assert.EndsWith("WelcomeYou.html", home.LocalPath);
            Assert.Equal(new Uri("http://example.com/news"), PublicMethod.checkUrl("example.com/news"));
        }
    }
}
