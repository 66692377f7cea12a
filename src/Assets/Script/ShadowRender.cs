/*
 * Mirrors the normal-world tilemap's behavior. The shadow tilemap is solid at sorting order 2 only
 * in shadow mode; otherwise it is dimmed to half alpha, shrunk to 0.97 and set at z 1.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ShadowRender : MonoBehaviour
{
    public Tilemap Tile;
    public TilemapRenderer TileRe;
    void Start()
    {
        Tile = GetComponent<Tilemap>();
        TileRe = GetComponent<TilemapRenderer>();
    }
    // Update is called once per frame
    void Update()
    {
        if (!GameWatcher.I.isShadow)
        {
            Tile.color = new Color(1, 1, 1, 0.5f);
            Tile.transform.localScale = new Vector2(0.97f, 0.97f);
            Tile.transform.position = new Vector3(0, 0, 1);
            TileRe.sortingOrder = 0;
        }
        else
        {
            Tile.color = new Color(1, 1, 1, 1f);
            Tile.transform.localScale = new Vector2(1, 1);
            Tile.transform.position = new Vector3(0, 0, 0);
            TileRe.sortingOrder = 2;
        }
    }
}
