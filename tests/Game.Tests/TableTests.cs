/*
 * Checks the tab-separated table reader through TDFreeUpgradeTable.Parse on UTF-8 bytes. Columns
 * are matched by header name, an absent column leaves its field at zero, and a repeated key keeps
 * only the first row.
 */
using System.Text;
using SydaTia.Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The table reader's rules, through a first-commit table.
    /// </summary>
    public class TableTests
    {
        private static void Parse(string text)
        {
            TDFreeUpgradeTable.Parse(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void FieldsAreFoundByTheHeaderInAnyOrder()
        {
            // The header order differs from the fields, Comment matches no field, and the empty
            // line between rows is skipped, which leaves 2 rows.
            Parse("Rate\tComment\tMinus_level\tAdded_level\r\n5\tignored\t1\t2\r\n\r\n9\t\t3\t4\r\n");
            Assert.Equal(2, TDFreeUpgradeTable.count);
            TDFreeUpgrade row = TDFreeUpgradeTable.dataList[0];
            Assert.Equal(1, row.minus_level);
            Assert.Equal(2, row.added_level);
            Assert.Equal(5, row.rate);
            Assert.Equal(4, TDFreeUpgradeTable.dataList[1].added_level);
        }

        [Fact]
        public void AMissingColumnLeavesItsFieldAtZero()
        {
            // There is no Added_level column, so that field stays 0.
            Parse("Minus_level\tRate\n3\t7\n");
            TDFreeUpgrade row = TDFreeUpgradeTable.dataList[0];
            Assert.Equal(3, row.minus_level);
            Assert.Equal(0, row.added_level);
            Assert.Equal(7, row.rate);
        }

        [Fact]
        public void ARepeatedIdKeepsTheFirstRow()
        {
            // Both rows share Minus_level 1; the second row is dropped, so added_level stays 2.
            Parse("Minus_level\tAdded_level\tRate\n1\t2\t3\n1\t9\t9\n");
            Assert.Equal(1, TDFreeUpgradeTable.count);
            Assert.Equal(2, TDFreeUpgradeTable.dataList[0].added_level);
        }
    }
}
