using ValdeTra.Mpp;
using Xunit;

namespace ValdeTra.Tests
{
    public class ViewsioIoTests
    {
        [Fact]
        public void BuiltInEntryTablesHaveTheColumnsANewProjectTrims()
        {
            Table tasks = new Table("Entry", false, null);
            Table resources = new Table("Entry", true, null);

            // Import of a new project drops task mode at 2 and inserts work at 4 and % complete at 9.
            Assert.Equal(9, tasks.Columns.Count);
            Assert.Equal(1280, ((Column)tasks.Columns[2]).FieldType);
            Assert.NotNull(tasks.getColumn(35));
            Assert.NotNull(tasks.getColumn(36));
            // It drops accrue at (11) and overtime rate (9) from the resource table.
            Assert.Equal(19, ((Column)resources.Columns[11]).FieldType);
            Assert.Equal(7, ((Column)resources.Columns[9]).FieldType);
            Assert.True(resources.ResourceFlag);
            Assert.Empty(new Table("No such table", false, null).Columns);
        }

        [Fact]
        public void EnglishViewAndTableNamesAreKnownWithoutPrefetching()
        {
            Assert.Equal("Gantt Chart", Lang.GetViewEnglishName("Gantt Chart"));
            Assert.Equal("Entry", Lang.GetDefaultTableName(new Table("Entry", false, null)));
            Assert.Equal("", Lang.GetViewEnglishName("Not a view"));
        }
    }
}
