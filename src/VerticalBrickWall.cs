/*
 * The side wall of the board: takes the current biome's vertical wall sprite when it starts, so
 * BiomeController must have set its biome first. RandomGrid flips mainWallPart for right walls.
 */
using UnityEngine;

public class VerticalBrickWall : MonoBehaviour
{

    public SpriteRenderer mainWallPart;

    void Start()
    {
        mainWallPart.sprite = BiomeController.instance.currentBiome.wallVer;
    }
}
