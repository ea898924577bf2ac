/*
 * Tests the lane game's model without a scene: CBMap keeps a sliding window of indexed rows and
 * their objects, CBMapController adds rows and objects, generators produce batches of row types,
 * and CBPlayerController moves a player across the map. Each test builds the objects by hand,
 * calls them in order and checks indices, cell occupancy, row types, directions, object placement
 * and player state. The last test pins MapHelper's grid-to-world conversion at three points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SylaVio.CameTheBox;
using UnityEngine;
using Xunit;

// The rules the lane-crossing jobs rest on: the map, its generators, the player's moves.
public class LaneRulesTest : HostTest
{
    static CBTileGeneratorOutput[] Batch(int amount, params CBTileGenerationInput[] inputs)
    {
        // Runs the simple handler once for `amount` rows; grass rows get objects from a grass
        // handler built with 9 and 4, the pair whose columns the grass object test checks.
        var handler = new CBMapGeneratorHandlerSimple(inputs, amount);
        var objects = new Dictionary<CBTile.TileType, CBMapObjectGeneratorHandler>();
        objects.Add(CBTile.TileType.grass, new GrassEntityGeneratorHandler(9, 4));
        handler.SetHandlers(objects);
        return handler.GenerateTiles().ToArray();
    }

    static CBTileGenerationInput Input(CBTile.TileType type, float probability, float replay)
    {
        // Pairs a tile type with its pick weight and its weight for being picked again right after
        // itself.
        return new CBTileGenerationInput(new ProbabilityReplayItem(probability, replay), type);
    }

    [Fact]
    public void Map_KeepsAWindowOfIndexedRowsWithTheirObjects()
    {
        // With room for 3 rows, the map asks for a removal once the third is added; rows are
        // numbered 0, 1, 2 in creation order.
        CBMap map = new CBMap(null, 3);
        CBMapController controller = new CBMapController(map);
        CBTile first = controller.CreateTile(CBTile.TileType.grass, CBDirection.left);
        CBTile road = controller.CreateTile(CBTile.TileType.roadMiddle, CBDirection.right);
        Assert.False(map.IsNeedRemoveTile());
        CBTile grass = controller.CreateTile(CBTile.TileType.grass, CBDirection.left);
        Assert.True(map.IsNeedRemoveTile());
        Assert.Equal(new[] { 0, 1, 2 }, new[] { first.GetIndex(), road.GetIndex(), grass.GetIndex() });

        CBMapObject bush = new CBMapObject(new MapPosition(2, 0));
        // An object's row comes from its tile: the bush given (2,0) on row 2 ends at (2,2), and
        // the object on the road row at (5,1).
        controller.CreateMapObjects(new List<CBMapObject> { bush }, grass);
        controller.CreateMapObjects(new List<CBMapObject> { new CBMapObject(new MapPosition(5, 0)) }, road);
        Assert.Equal(new MapPosition(2, 2), bush.GetPosition());
        Assert.False(map.IsCellEmpty(new MapPosition(2, 2)));
        Assert.True(map.IsCellEmpty(new MapPosition(3, 2)));
        // A row that does not exist counts as occupied, so (0,3) is not empty.
        Assert.False(map.IsCellEmpty(new MapPosition(0, 3)));

        // Clearing vehicles empties the road row's cells, while clearing the grass row leaves the
        // bush.
        controller.ClearVehicleTile(1);
        controller.ClearVehicleTile(2);
        Assert.True(map.IsCellEmpty(new MapPosition(5, 1)));
        Assert.False(map.IsCellEmpty(new MapPosition(2, 2)));

        // Removal takes the oldest row; afterwards index 0 reads null, its cells count as
        // occupied, and clearing it does nothing.
        Assert.Same(first, map.RemoveTile());
        Assert.Null(map.GetTileAtIndex(0));
        Assert.False(map.IsCellEmpty(new MapPosition(4, 0)));
        controller.ClearVehicleTile(0);
        // Indices keep counting after a removal: the next row is 3, and 0 is not reused.
        Assert.Equal(3, controller.GetLastTileIndex());
        Assert.Equal(3, controller.CreateTile(CBTile.TileType.grass, CBDirection.left).GetIndex());
        map.RemoveTile();
        map.RemoveTile();
        map.RemoveTile();
        // Once all three rows are gone, another removal throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => map.RemoveTile());
    }

    [Fact]
    public void Generator_StartsWithTwelveBareGrassRowsThenBatchesPastEveryRange()
    {
        CBMap map = new CBMap(null, 20);
        CBMapGenerator generator = new CBMapGeneratorBuilder(new CBMapController(map)).Build();
        // The first batch yields 20 rows, and rows 0 to startGameField are grass without objects.
        generator.Generate(20);
        Assert.Equal(20, map.GetTileCount());
        for (int i = 0; i <= CBConstants.startGameField; i++)
        {
            Assert.Equal(CBTile.TileType.grass, map.GetTileAtIndex(i).GetTileType());
            Assert.Empty(map.GetTileAtIndex(i).GetMapObjectList());
        }
        // A second call appends 100 more with no gap in indices, 120 in all.
        generator.Generate(100);
        Assert.Equal(120, map.GetTileCount());
        Assert.All(Enumerable.Range(0, 120), i => Assert.Equal(i, map.GetTileAtIndex(i).GetIndex()));
    }

    [Fact]
    public void SimpleHandler_RoadRunsEndInRoadTopTurnedByHalvesAndObjectsOnlyOnGrass()
    {
        // With only roadMiddle and replay weight 1, a batch of 5 opens with grass, continues with
        // roads and closes the run with roadTop.
        var roads = Batch(5, Input(CBTile.TileType.roadMiddle, 1f, 1f));
        Assert.Equal(new[] { CBTile.TileType.grass, CBTile.TileType.roadMiddle, CBTile.TileType.roadMiddle, CBTile.TileType.roadMiddle, CBTile.TileType.roadTop }, roads.Select(r => r.tileType));
        // The first three rows face left and the last two right.
        Assert.Equal(new[] { CBDirection.left, CBDirection.left, CBDirection.left, CBDirection.right, CBDirection.right }, roads.Select(r => r.direction));
        // No row here gets objects, the opening grass included.
        Assert.All(roads, r => Assert.Null(r.mapObjects));

        var sidewalks = Batch(20, Input(CBTile.TileType.sidewalk, 1f, 1f));
        // Sidewalks face both ways across 20 rows and carry no objects after the opening grass.
        Assert.Contains(sidewalks, r => r.direction == CBDirection.right);
        Assert.Contains(sidewalks.Skip(1), r => r.direction == CBDirection.left);
        Assert.All(sidewalks.Skip(1), r => Assert.Null(r.mapObjects));

        // Lone roads between sidewalks each turn at random, however many came before.
        var alternating = Batch(60, Input(CBTile.TileType.roadMiddle, 1f, 0f), Input(CBTile.TileType.sidewalk, 1f, 0f));
        // With replay weight 0 on both types, roads and sidewalks alternate, so each road run is
        // one row and ends as roadTop.
        Assert.Contains(alternating.Skip(3), r => r.tileType == CBTile.TileType.roadTop && r.direction == CBDirection.left);

        var mixed = Batch(9, Input(CBTile.TileType.grass, 1f, 0f), Input(CBTile.TileType.roadMiddle, 1f, 0f));
        // The opening grass row has no objects.
        Assert.Null(mixed[0].mapObjects);
        for (int i = 1; i < 9; i++)
        {
            bool grass = mixed[i].tileType == CBTile.TileType.grass;
            // Grass and road alternate, so each grass row follows a roadTop and each road follows
            // grass; tile 1 is checked against tile 2, because tile 0 is the fixed opening grass.
            Assert.Equal(grass ? CBTile.TileType.roadTop : CBTile.TileType.grass, mixed[i == 1 ? 2 : i - 1].tileType);
            // Only grass rows get objects; the first is the near-road kind, except on the batch's
            // last row, where no road follows.
            Assert.Equal(grass, mixed[i].mapObjects != null);
            if (grass)
                Assert.Equal(i < 8 ? "StaticNearRoadEntity" : "StaticGrassEntity", mixed[i].mapObjects[0].GetPoolName());
        }
    }

    [Fact]
    public void GrassObjects_OneToThreeInFreeColumnsTheFirstNearARoad()
    {
        // Over 60 calls the following row cycles through none, grass and road.
        var handler = new GrassEntityGeneratorHandler(9, 4);
        var counts = new HashSet<int>();
        for (int n = 0; n < 60; n++)
        {
            var next = n % 3 == 0 ? (CBTile.TileType?)null : n % 3 == 1 ? CBTile.TileType.grass : CBTile.TileType.roadMiddle;
            var objects = handler.GenerateMapObjects(CBTile.TileType.grass, next);
            var columns = objects.Select(o => o.GetPosition().x).ToList();
            counts.Add(objects.Count);
            Assert.Equal(columns.Count, columns.Distinct().Count());
            // Objects take distinct columns from 0 to 8, never column 4.
            Assert.DoesNotContain(4, columns);
            Assert.All(columns, x => Assert.InRange(x, 0, 8));
            // When a road follows there is exactly one near-road object, first in the list;
            // otherwise there is none.
            Assert.Equal(next == CBTile.TileType.roadMiddle ? 1 : 0, objects.Count(o => o.GetPoolName() == "StaticNearRoadEntity"));
            Assert.Equal(next == CBTile.TileType.roadMiddle, objects[0].GetPoolName() == "StaticNearRoadEntity");
        }
        // Every count from 1 to 3 turns up, and no other.
        Assert.Equal(new HashSet<int> { 1, 2, 3 }, counts);
    }

    [Fact]
    public void ProbabilityReplay_UsesTheReplayWeightForTheLastPick()
    {
        // The third item has pick weight 0 and is never drawn; the first two have replay weight 0,
        // so draws alternate between 0 and 1 for all 50 steps.
        var replay = new ProbabilityReplay(new[] { new ProbabilityReplayItem(1f, 0f), new ProbabilityReplayItem(1f, 0f), new ProbabilityReplayItem(0f, 5f) });
        int last = replay.Next();
        for (int i = 0; i < 50; i++)
        {
            int next = replay.Next();
            Assert.NotEqual(2, next);
            Assert.NotEqual(last, next);
            last = next;
        }
    }

    [Fact]
    public void PlayerController_MovesWithinFieldAndFreeRowsDiesOnceRevivesThrice()
    {
        CBMap map = new CBMap(null, 20);
        CBMapController controller = new CBMapController(map);
        for (int i = 0; i < 3; i++)
            controller.CreateTile(CBTile.TileType.grass, CBDirection.left);
        // Three grass rows, with an object ending at (3,1).
        controller.CreateMapObjects(new List<CBMapObject> { new CBMapObject(new MapPosition(3, 0)) }, map.GetTileAtIndex(1));
        GameObject go = new GameObject("player");
        CBPlayerView view = go.AddComponent<CBPlayerView>();
        view.animator = go.AddComponent<Animator>();
        view.collider = go.AddComponent<BoxCollider2D>();
        CBSoundManager sounds = new GameObject("sounds").AddComponent<CBSoundManager>();
        sounds.AudioControls = Enumerable.Range(0, 5).Select(i => new AudioControls { audioclip = AudioClip.Create("fx" + i, 100, 1, 1000, false) }).ToArray();
        CBPlayer player = new CBPlayer(new MapPosition(1, 0), 0.2f, view);
        CBPlayerController moves = new CBPlayerController(player, map, sounds);
        view.Init(moves, player);

        // From (1,0): back is refused at row 0, left reaches column 0, and a second left is
        // refused at the edge.
        Assert.False(moves.Move(CBDirection.bottom));
        Assert.True(moves.Move(CBDirection.left));
        Assert.False(moves.Move(CBDirection.left));
        Assert.False(moves.Move(CBDirection.undefined));
        // Up to (0,1), right to (1,1); here an undefined move goes the way of the previous one,
        // refused after the failed left and to (2,1) after the right.
        Assert.True(moves.Move(CBDirection.top));
        Assert.True(moves.Move(CBDirection.right));
        Assert.True(moves.Move(CBDirection.undefined));
        // Right from (2,1) is refused by the object at (3,1); the last right step left SpeedX at
        // 1.
        Assert.False(moves.Move(CBDirection.right));
        Assert.Equal(new MapPosition(2, 1), player.GetPosition());
        Assert.Equal(1, view.animator.GetInteger("SpeedX"));
        Assert.True(moves.Move(CBDirection.top));
        // Row 2 is the last of three, so up from it is refused; six rights end at the edge column
        // 8.
        Assert.False(moves.Move(CBDirection.top));
        for (int i = 0; i < 6; i++)
            moves.Move(CBDirection.right);
        Assert.Equal(new MapPosition(8, 2), player.GetPosition());
        Assert.False(moves.Move(CBDirection.right));

        // Resurrecting a living player changes nothing: the counter stays at 1.
        moves.Resurrect();
        Assert.Equal(1, player.GetAvailableResurrectTimes());
        for (int i = 1; i <= 3; i++)
        {
            // Death disables the collider and plays the fifth sound; a second kill of a dead
            // player plays nothing, which the test sees by clearing that slot first.
            moves.Kill();
            Assert.False(view.collider.enabled);
            Assert.NotNull(sounds.AudioControls[4].audio);
            sounds.AudioControls[4].audio = null;
            moves.Kill();
            Assert.Null(sounds.AudioControls[4].audio);
            moves.Resurrect();
            Assert.Equal(CBPlayer.PlayerState.alive, player.GetState());
            // Each revive raises the counter, and after the third a revive leaves the player dead.
            Assert.Equal(i + 1, player.GetAvailableResurrectTimes());
        }
        moves.Kill();
        moves.Resurrect();
        Assert.Equal(CBPlayer.PlayerState.dead, player.GetState());
    }

    [Fact]
    public void MapHelper_CentresColumnsAndSkewsRows()
    {
        // Column 4 sits at x 0 and z equals the row; the three points fit a column step of 2.4 in
        // x and -0.47 in y and a row step of 0.979 in x and 1.92 in y.
        Assert.Equal(new Vector3(0.979f, 1.92f, 1f), MapHelper.ToWorldPosition(new MapPosition(4, 1)));
        Assert.Equal(new Vector3(-9.6f, 1.88f, 0f), MapHelper.ToWorldPosition(new MapPosition(0, 0)));
        Assert.Equal(new Vector3(9.6f + 2 * 0.979f, -1.88f + 2 * 1.92f, 2f), MapHelper.ToWorldPosition(new MapPosition(8, 2)));
    }
}
