/*
 * Holds the sprite sets for each biome theme and makes one of them current. SetBiome copies the
 * matching set and pushes its fence sprites into SpriteManager. When TeamManager says the player
 * switched to blue, it also swaps the blue and red region sprites. Walls and backgrounds read
 * currentBiome in their Start, so SetBiome has to run first.
 */
using UnityEngine;

public class BiomeController : MonoBehaviour
{

    public enum Biome { normal, city, beach }
    [System.Serializable]
    public struct BiomeElements
    {
        public Biome thisBiome;
        public Sprite[] fenceV;
        public Sprite[] fenceH;
        public Sprite[] fenceP;
        public Sprite wallPost;
        public Sprite wallVer;
        public Sprite wallHor;
        public Sprite[] backgroundSprite;
        public Sprite nonRegionSprite;
        public Sprite blueSprite;
        public Sprite redSprite;
    };

    public BiomeElements currentBiome;
    public static BiomeController instance;

    public BiomeElements[] biomes;
    public Biome setBiomeTo; 

    void Awake()
    {
        instance = this;
    }

    public void SetBiome(Biome b)
    {
        setBiomeTo = b;

        // If several entries match, the last one wins; if none match, currentBiome keeps its
        // previous value.
        for(int i = 0; i < biomes.Length; i++)
        {
            if(biomes[i].thisBiome == setBiomeTo)
            {
                currentBiome = biomes[i];
            }
        }

        SpriteManager.instance.verFences = currentBiome.fenceV;
        SpriteManager.instance.horFences = currentBiome.fenceH;
        SpriteManager.instance.fencePosts = currentBiome.fenceP;
        
        // BiomeElements is a struct, so this swap changes only the copy in currentBiome. A later
        // SetBiome starts again from the unswapped entry and never swaps twice.
        if(TeamManager.instance.switchedToBlue)
        {
            Sprite temp = currentBiome.blueSprite;
                
            currentBiome.blueSprite = currentBiome.redSprite;
            currentBiome.redSprite = temp;
        }
    }
}
