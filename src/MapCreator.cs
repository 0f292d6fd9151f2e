using UnityEngine;

/// <summary>
/// Builds the stage from its map text, one line a row and one character a column: '1' wall, '0'
/// floor, and on floor 'M' mother, 'N' Nyankee, 'Y' Yanky, 'H' home. Row r stands at z = -r.
/// mapData and mapPos are indexed [column, row], as RandamAI reads them.
/// </summary>
public class MapCreator : MonoBehaviour
{
    public TextAsset mapText;
    public GameObject wall;
    public GameObject mama;
    public GameObject nyankee;
    public GameObject yanky;
    public GameObject home;

    public char[,] mapData;
    public Vector3[,] mapPos;

    void Start()
    {
        string[] lines = mapText.text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        mapData = new char[lines[0].Length, lines.Length];
        mapPos = new Vector3[lines[0].Length, lines.Length];
        Transform mapObj = GameObject.Find("MapObj").transform;

        for (int row = 0; row < lines.Length; row++)
        {
            for (int col = 0; col < lines[0].Length; col++)
            {
                char c = lines[row][col];
                mapPos[col, row] = new Vector3(col, 0, -row);
                // Characters stand on floor, so they read as '0'.
                mapData[col, row] = c == '1' ? '1' : '0';

                GameObject prefab = c == '1' ? wall : c == 'M' ? mama : c == 'N' ? nyankee : c == 'Y' ? yanky : c == 'H' ? home : null;
                if (prefab != null)
                {
                    Instantiate(prefab, mapPos[col, row], Quaternion.identity, mapObj);
                }
            }
        }
    }
}
