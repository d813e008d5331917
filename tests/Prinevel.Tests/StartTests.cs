using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void MobileStartLoadsTheDemoCatalogueAndLaysTheStandardRoom()
	{
		Links links = TestProgram.StartLaid();

		Assert.Equal("Demo Collection", links.parser.selectedCollection.collectionName);
		Assert.Equal(5, links.guiManager.ticCellsPalette_selectedCollection.Count);
		Assert.Equal(4, links.roomCreator.GetWalls(GetWallsMode.Walls).Count);
		Assert.All(links.roomCreator.GetWalls(GetWallsMode.Walls), wall => Assert.NotEmpty(wall.tiles));
		Assert.NotEmpty(links.roomCreator.floor.tiles);
		Assert.Contains("Demo Wall White 20x30", TestProgram.Screen());
	}
}
