/*
 * Checks, for each culture, that App.xaml merges that culture's string file by its exact Source
 * path, and that the file holds non-blank text for every key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ToleranceFit.Tests
{
    public class StringResourceTests
    {
        // The keys that MainWindow.StrRes reads: the fit captions and ErrChuli's prefixes and codes plus 23.
        private static readonly string[] Keys = { "12", "13", "14", "15", "16", "17", "18", "20", "21", "22", "24", "25", "26", "27", "29" };

        [Theory]
        [InlineData("zh-CN")]
        [InlineData("zh-TW")]
        [InlineData("en-US")]
        public void EveryCultureIsMergedAndHoldsEveryKey(string culture)
        {
            // Source files are read from a src folder under the test output directory.
            string src = Path.Combine(AppContext.BaseDirectory, "src");
            // App.UpdateCulture compares each merged dictionary's Source with this exact text.
            Assert.Contains($"Source=\"Resources\\StringResource.{culture}.xaml\"", File.ReadAllText(Path.Combine(src, "App.xaml")));
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            // A duplicate or missing x:Key makes ToDictionary throw, which fails the test.
            var strings = XDocument.Load(Path.Combine(src, "Resources", $"StringResource.{culture}.xaml")).Root.Elements()
                .ToDictionary(e => (string)e.Attribute(x + "Key"), e => e.Value);
            // A missing key reads as null, so absent and blank entries both fail, and the failure
            // is reported by key.
            Assert.All(Keys, k => Assert.False(string.IsNullOrWhiteSpace(strings.GetValueOrDefault(k)), k));
        }
    }
}
