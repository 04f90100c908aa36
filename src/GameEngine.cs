/*
 * The farm's registry: the FishingFarmMaster running the farm scene (farmMaster) and the farm fish
 * put into the pool (AddFish). GetFishSpace sums the pool space the fish still in the farm take;
 * Clear forgets the master and its fish when the farm scene ends.
 */
using System.Collections.Generic;

public class GameEngine
{
    private static GameEngine _instance;

    public static GameEngine Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameEngine();
            }
            return _instance;
        }
    }

    public FishingFarmMaster farmMaster;

    private List<Game_Fish> fishes = new List<Game_Fish>();

    public void AddFish(Game_Fish fish)
    {
        if (fish != null && !fishes.Contains(fish))
        {
            fishes.Add(fish);
        }
    }

    /// <summary>
    /// A fish that was removed (killed, destroyed or sent back to its pool) leaves the list here
    /// and no longer counts.
    /// </summary>
    public int GetFishSpace()
    {
        int space = 0;
        for (int i = fishes.Count - 1; i >= 0; i--)
        {
            Game_Fish fish = fishes[i];
            if (fish == null || fish.IsKilled || !fish.gameObject.activeInHierarchy)
            {
                fishes.RemoveAt(i);
                continue;
            }
            space += fish.FishSpace;
        }
        return space;
    }

    public void Clear()
    {
        fishes.Clear();
        farmMaster = null;
    }
}
