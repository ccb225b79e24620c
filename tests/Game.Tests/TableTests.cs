/*
 * Checks how ZTableHouse parses table text and how ZTableManager picks table groups, using small
 * tables under TestTables. Each test reads its table text synchronously through the resource
 * manager. Tests that reload the manager put group 0 of Tables back in a finally block, so the
 * rest of the World collection still sees the game's tables.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("World")]
    public class TableTests
    {
        static string Text(string path)
        {
            // CreateSync loads the asset at once, so tests read the text without running frames.
            return Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>(path).text;
        }

        [Fact]
        public void TableRowsAreFoundById()
        {
            ZTableHouse houses = new ZTableHouse();
            houses.LoadTable(Text("TestTables/0/house_0"));

            Assert.Equal(2, houses.entries.Count);
            Assert.Equal("second", houses.GetEntryByID(2).Name);
            Assert.Equal(2, houses.GetEntryByID(1).GetRoomByIndex(1));
            // An id with no row gives null rather than throwing.
            Assert.Null(houses.GetEntryByID(3));
        }

        [Fact]
        public void DuplicateIdStopsTheLoadAndKeepsEarlierRows()
        {
            ZTableHouse houses = new ZTableHouse();
            Assert.Throws<ArgumentException>(() => houses.LoadTable(Text("TestTables/1/house_1")));
            // Rows read before the duplicate stay, so a failed load can leave a partial table.
            Assert.Equal("kept", houses.GetEntryByID(5).Name);
            Assert.Single(houses.entries);
        }

        [Fact]
        public void RootThatIsNotAnArrayThrowsAndEmptiesTheTable()
        {
            ZTableHouse houses = new ZTableHouse();
            houses.LoadTable(Text("TestTables/0/house_0"));
            // Unlike a duplicate id, a bad root also clears the rows of the earlier successful
            // load.
            Assert.Throws<ZTableException>(() => houses.LoadTable(Text("TestTables/2/house_2")));
            Assert.Empty(houses.entries);
        }

        [Fact]
        public void ManagerFallsBackToGroupZeroForTablesAGroupLacks()
        {
            try
            {
                // Group 3 has no house table, so houses come from group 0, whose row 1 is named
                // "first".
                ZTableManager.Instance.ReloadTables("TestTables", 3);
                Assert.Equal("first", ZTableManager.Instance.GetHouseByID(1).Name);
            }
            finally
            {
                ZTableManager.Instance.ReloadTables("Tables", 0);
            }
        }

        [Fact]
        public void StartupLoadFinishesWhenATableIsMissing()
        {
            // The test tables hold only the house table; the others are skipped.
            InitTask task = new InitTask();
            try
            {
                ZTableManager.Instance.AddLoadTableTasks("TestTables", 3, task);
                // The task is already Done right after the call, with no frames run, although most
                // tables are absent.
                Assert.Equal(InitTask.State.Done, task.state);
            }
            finally
            {
                ZTableManager.Instance.ReloadTables("Tables", 0);
            }
        }
    }
}
