/*
 * Sorts the same three names, b, c, a, with each of the three comparers and expects a, b, c.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CollectorPro.Tests
{
    public class ComparerTests
    {
        private static readonly string[] Names = { "b卡片", "c卡片", "a卡片" };
        private static readonly string[] Sorted = { "a卡片", "b卡片", "c卡片" };

        [Fact]
        public void CardsTemplatesAndFiles_AreSortedByName()
        {
            // DirectoryInfo and FileInfo are built from relative paths that need not exist; only
            // Name, the last path part, is compared.
            var cards = Names.Select(n => new DirectoryInfo(Path.Combine("root", n))).ToArray();
            Array.Sort(cards, new DirectoryComparer());
            Assert.Equal(Sorted, cards.Select(d => d.Name));

            var templates = Names.Select(n => new DirectoryInfo(Path.Combine("card", n))).ToArray();
            Array.Sort(templates, new EffectDirectoryComparer());
            Assert.Equal(Sorted, templates.Select(d => d.Name));

            var files = Names.Select(n => new FileInfo(Path.Combine("card", n))).ToArray();
            Array.Sort(files, new FileComparer());
            Assert.Equal(Sorted, files.Select(f => f.Name));
        }
    }
}
