/*
 * Applies the same shadow-mode dimming to a normal-world tilemap. It also lowers the tilemap's
 * sorting order from 2 to 0 while shadow mode is on.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class NormalRender : MonoBehaviour
{
    public Tilemap Tile2;
    public TilemapRenderer TileRe;
    // Start is called before the first frame update
    void Start()
    {
        Tile2 = GetComponent<Tilemap>();
        TileRe = GetComponent<TilemapRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameWatcher.I.isShadow)
        {
            Tile2.color = new Color(1, 1, 1, 0.5f);
            Tile2.transform.localScale = new Vector2(0.97f, 0.97f);
            // Both branches snap the tilemap object to the world origin, which overrides any
            // position offset set in the scene every frame.
            Tile2.transform.position = new Vector3(0, 0, 2);
            TileRe.sortingOrder = 0;
        }
        else
        {
            Tile2.color = new Color(1, 1, 1, 1f);
            Tile2.transform.localScale = new Vector2(1, 1);
            Tile2.transform.position = new Vector3(0, 0, 0);
            TileRe.sortingOrder = 2;
        }
    }

}
