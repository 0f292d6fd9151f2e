/*
 * Moves this object at random across a grid map, one cell at a time. When idle, it collects the
 * open neighbouring cells (marked '0' in the map data), leaving out the cell it just came from. It
 * picks one of them at random, or steps back to the previous cell if none is open, and sets the
 * walk animation. It then walks toward that cell's position each frame. On arrival it snaps into
 * place, appends the position to Nyanki_Move.MoveLists and updates its current and previous cell
 * before choosing again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandamAI : MonoBehaviour
{
    private MapCreator mapCreator;//MapCreator

    private Nyanki_Move nyan_Move;

    /// <summary>
    /// Current cell: the row comes from the absolute z position and the column from x, so the map
    /// arrays are indexed [column, row].
    /// </summary>
    private int nowrow;
    private int nowcol;

    /// <summary>
    /// Cell just left; it starts at (0,0), so before the first arrival that cell is skipped as if
    /// it had just been visited.
    /// </summary>
    private int brow;
    private int bcol;

    private int nrow;
    private int ncol;

    private int randNum;

    [System.NonSerialized]
    private bool goFlg;

    private Vector3 Pos;

    private List<Vector3> targetPos = new List<Vector3>();

    private Animator walk;

    float speed = 1.2f;

    float anim_x;
    float anim_z;

    float animfloat;

    string SetAnim;

    void Start()
    {
        nyan_Move = GetComponent<Nyanki_Move>();

        walk = GetComponent<Animator>();

        mapCreator = GameObject.FindWithTag("GameMgr").GetComponent<MapCreator>();

        nowrow = (int)Mathf.Abs(this.transform.position.z);
        nowcol = (int)this.transform.position.x;
    }

    void Update()
    {
        if (!goFlg)
        {
            targetPos.Clear();

            if (mapCreator.mapData[nowcol + 1, nowrow] == '0')//右歩き
            {
                // Skipping the previous cell stops the walker from turning straight back while any
                // other way is open.
                if (nowcol + 1 != bcol || nowrow != brow)
                {
                    targetPos.Add(mapCreator.mapPos[nowcol + 1, nowrow]);
                }
            }

            if (mapCreator.mapData[nowcol, nowrow + 1] == '0')//下歩き
            {
                if (nowcol != bcol || nowrow + 1 != brow)
                {
                    targetPos.Add(mapCreator.mapPos[nowcol, nowrow + 1]);
                }
            }

            if (mapCreator.mapData[nowcol - 1, nowrow] == '0')//左歩き
            {
                if (nowcol - 1 != bcol || nowrow != brow)
                {
                    targetPos.Add(mapCreator.mapPos[nowcol - 1, nowrow]);
                }
            }

            if (mapCreator.mapData[nowcol, nowrow - 1] == '0')//上歩き
            {
                if (nowcol != bcol || nowrow - 1 != brow)
                {
                    targetPos.Add(mapCreator.mapPos[nowcol, nowrow - 1]);
                }
            }

            if (targetPos.Count == 0)
            {
                Pos = mapCreator.mapPos[bcol, brow];
            }
            else
            {
                Pos = targetPos[Random.Range(0, targetPos.Count)];
            }

            anim_x = Pos.x - this.transform.position.x;
            anim_z = Pos.z - this.transform.position.z;

            // Example: walking from x=3 to x=4 gives anim_x -1 and mirrors the sprite with a
            // negative x scale; walking to x=2 gives 1 and keeps the default scale.
            if (anim_x > 0 || anim_x < 0)
            {
                if (this.transform.position.x > Pos.x)
                {
                    anim_x = 1;
                }
                else if (this.transform.position.x < Pos.x)
                {
                    this.GetComponent<Transform>().localScale = new Vector3(-1.5f, 1.5f, 1);
                    anim_x = -1;
                }

                animfloat = anim_x;
                SetAnim = "SpeedX";
            }
            else if (anim_z > 0 || anim_z < 0)
            {
                // Vertical moves pass the raw z difference rather than a normalised ±1.
                animfloat = anim_z;
                SetAnim = "SpeedY";
            }

            goFlg = true;
        }
        else
        {
            // A squared distance of 0.01 means the walker is within 0.1 units of the target.
            if ((this.transform.position - Pos).sqrMagnitude >= 0.01f)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, Pos, speed * Time.deltaTime);

                walk.SetFloat(SetAnim, animfloat);
            }
            else
            {
                nyan_Move.MoveLists.Add(Pos);

                this.GetComponent<Transform>().localScale = new Vector3(1.5f, 1.5f, 1);

                walk.SetFloat("SpeedX", 0);
                walk.SetFloat("SpeedY", 0);

                // Snapping exactly onto Pos makes the integer casts below give the exact cell; the
                // old cell is saved first so it becomes the excluded previous cell.
                this.transform.position = Pos;
                brow = nowrow;
                bcol = nowcol;

                nowrow = (int)Mathf.Abs(this.transform.position.z);
                nowcol = (int)this.transform.position.x;
                goFlg = false;
            }
        }
    }
}
