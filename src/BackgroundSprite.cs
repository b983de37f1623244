/*
 * Shows the current biome's background sprites on this SpriteRenderer, moving to the next every
 * updateTime seconds and wrapping to the first. A biome with fewer than two sprites keeps the
 * starting sprite, and the component removes itself so no animation runs.
 */
using UnityEngine;

public class BackgroundSprite : MonoBehaviour
{

    public float updateTime;
    private float updateClock;
    public int onSprite;

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = BiomeController.instance.currentBiome.backgroundSprite[onSprite];
        
        if(BiomeController.instance.currentBiome.backgroundSprite.Length < 2)
        {
            Destroy(this);
        }
    }
	
	// Update is called once per frame
	void Update () {

        updateClock -= Time.deltaTime;

        // updateClock starts at zero, so the first frame already moves to the next sprite.
        if (updateClock <= 0f)
        {
            updateClock = updateTime;
            onSprite++;
            if(onSprite >= BiomeController.instance.currentBiome.backgroundSprite.Length)
            {
                onSprite = 0;
            }
            GetComponent<SpriteRenderer>().sprite = BiomeController.instance.currentBiome.backgroundSprite[onSprite];
        }
	
	}
}
