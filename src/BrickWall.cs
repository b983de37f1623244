/*
 * Gives every post and wall renderer the current biome's wall sprites when the wall starts, so
 * BiomeController must have set its biome first. KillSideShadow hides the attached shadow object.
 */
using UnityEngine;

public class BrickWall : MonoBehaviour
{

    public GameObject shadow;
    public SpriteRenderer[] posts;
    public SpriteRenderer[] walls;

    void Start()
    {
        for(int i = 0; i < posts.Length; i++)
        {
            posts[i].sprite = BiomeController.instance.currentBiome.wallPost;
        }

        for (int i = 0; i < walls.Length; i++)
        {
            walls[i].sprite = BiomeController.instance.currentBiome.wallHor;
        }
    }

    public void SetupShadow(bool top)
    {
        
    }

    public void KillSideShadow()
    {
        shadow.SetActive(false);
    }
	
}
