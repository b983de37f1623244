/*
 * Renders a texture as a grid of spawned pixel objects centred on this transform, one for each
 * non-black pixel. Each object is parented to the icon, so it moves with it.
 */
using UnityEngine;

public class MenuLevelIcon : MonoBehaviour {
    
    private float gridWidth;
    private float gridHeight;

    public Texture2D map;

    public GameObject mapPixelPrefab;
    public float cellSize;

    public int electorateSize;
   
    public void Setup() {
        gridWidth = map.width;
        gridHeight = map.height;

        Vector3 nextPos = transform.position;
        // Starting at the bottom-left corner, each cell is offset by half a cell so that its
        // centre falls inside. A 4-wide map with cellSize 1 puts the centres at -1.5, -0.5, 0.5
        // and 1.5.
        nextPos.x -= gridWidth/2 * cellSize;
        nextPos.y -= gridHeight/2 * cellSize;

        for (int x = 0; x < gridWidth; x++) {
            for (int y = 0; y < gridHeight; y++) {
                Vector3 pos = nextPos;
                pos.x += (x + 0.5f)* cellSize;
                pos.y += (y + 0.5f) * cellSize;
                Color c = map.GetPixel(x, y);

                // Black pixels are left empty.
                if (c != Color.black) {
                    GameObject toSpawn = Instantiate(mapPixelPrefab, pos, Quaternion.identity);
                    toSpawn.transform.parent = transform;
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
