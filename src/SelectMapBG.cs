/*
 * Lets the user drag a background plane over a grid and snaps it to the nearest cell on release,
 * recording that cell as the map's datum point. Awake builds 6 x and 4 y anchor positions from a
 * fixed origin and step and stores the plane's initial scale. SetMapBGSize rescales the plane to
 * the map size in rooms, sets symmetric drag bounds and snaps to the current datum. OnMouseDown,
 * OnMouseDrag and OnMouseUp track the drag and snap, and GetPoint returns the cell and hides the
 * plane.
 */
using UnityEngine;

public class SelectMapBG : MonoBehaviour
{
    private int map_DatumPoint_X;
    private int map_DatumPoint_Y;

    private float rate_x;
    private float rate_y;
    private float min_x;
    private float max_x;
    private float min_y;
    private float max_y;

    private Vector3 lastPoint = Vector3.zero;

    private int map_width = 1;
    private int map_height = 1;

    // マップ基礎の正方形の左下角座標
    private readonly float statard_x = -42.5f;
    private readonly float statard_y = -28.5f;

    //マップ基礎の正方形の左下角座標について、移動するベクトル
    private readonly float move_x = 8.5f;
    private readonly float move_y = 9.5f;

    /// <summary>
    /// Anchors are 2*step apart. point_x[i] = -42.5 + 8.5*(2i-1) gives -51, -34, -17, and so on,
    /// and point_y starts at -38.
    /// </summary>
    private float[] point_x = new float[6];
    private float[] point_y = new float[4];



    public int GetPointX()
    {
        return map_DatumPoint_X;
    }
    public int GetPointY()
    {
        return map_DatumPoint_Y;
    }
    public POINT GetPoint()
    {
        // Reading the point hides the selector. SetMapBGSize shows it again.
        gameObject.SetActive(false);
        return new POINT(map_DatumPoint_X, map_DatumPoint_Y);
    }
    public void SetPoint(POINT point)
    {
        map_DatumPoint_X = point.x;
        map_DatumPoint_Y = point.y;
    }
    /// <summary>
    /// 始点の初期化をする
    /// </summary>
    public void InitStartPoint()
    {
        map_DatumPoint_X = 0;
        map_DatumPoint_Y = 0;
    }

    public void SetMapBGSize(int width, int height)
    {
        gameObject.SetActive(true);
        map_width = width;
        map_height = height;
        // The scale is the initial scale times the number of rooms, so a width of 3 triples the X
        // scale.
        transform.localScale = new Vector3(rate_x * width,
            transform.localScale.y, rate_y * height);
        // Bounds come from the map size. Width 3 gives x = -42.5 + 8.5*2 = -25.5, so the drag is
        // clamped to [-25.5, 25.5].
        transform.position = new Vector3(statard_x + move_x * (width - 1),
            statard_y + move_y * (height - 1), transform.position.z);
        min_x = this.transform.position.x;
        min_y = this.transform.position.y;
        max_x = -min_x;
        max_y = -min_y;



        // Snaps to the stored datum cell: anchor plus step times size. Datum x 0 with width 3
        // gives -51 + 25.5 = -25.5. Datum indices must stay within 0-5 and 0-3.
        transform.position = new Vector3(point_x[map_DatumPoint_X] + move_x * map_width,
            point_y[map_DatumPoint_Y] + move_y * map_height,
            transform.position.z);
    }
    void Awake()
    {
        for (int i = 0; i < point_x.Length; i++)
        {
            point_x[i] = statard_x + move_x * (2 * i - 1);
        }
        for (int i = 0; i < point_y.Length; i++)
        {
            point_y[i] = statard_y + move_y * (2 * i - 1);
        }
        rate_x = this.transform.localScale.x;
        rate_y = this.transform.localScale.z;
    }
    void OnMouseDown()
    {
        //MouseをWorld座標系に変換
        lastPoint = Camera.main.ScreenToWorldPoint
            (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 80));
    }

    void OnMouseUp()
    {
        // Removes the size offset, then finds the anchor whose range [p-step, p+step) holds the
        // result. Example: x = -40 falls in [-42.5, -25.5), so the datum x is 1. If no range
        // matches, the previous datum is kept.
        float x = transform.position.x - map_width * move_x;
        float y = transform.position.y - map_height * move_y;
        for (int i = 0; i < point_x.Length; i++)
        {
            if (point_x[i] - move_x <= x && x < point_x[i] + move_x)
            {
                map_DatumPoint_X = i;
                break;
            }
        }
        for (int i = 0; i < point_y.Length; i++)
        {
            if (point_y[i] - move_y <= y && y < point_y[i] + move_y)
            {
                map_DatumPoint_Y = i;
                break;
            }
        }
        transform.position = new Vector3(point_x[map_DatumPoint_X] + move_x * map_width,
            point_y[map_DatumPoint_Y] + move_y * map_height,
            transform.position.z);
    }

    void OnMouseDrag()
    {

        Vector3 mouse = Camera.main.ScreenToWorldPoint
        (new Vector3(Input.mousePosition.x, Input.mousePosition.y, 80));
        //先ほどのマウス位置から移動した分を得る
        Vector3 moveValue = mouse - lastPoint;
        lastPoint = mouse;
        // lastPoint is updated even when the move is ignored, so motions of 0.1 or less are
        // dropped rather than added up.
        if (Vector3.Magnitude(moveValue) > 0.1f)
        {
            //移動した量をオブジェクト位置に加算
            this.transform.position += new Vector3(moveValue.x, moveValue.y, 0);

            //X軸移動制限チェック
            if (this.transform.position.x <= min_x)
            {
                this.transform.position = new Vector3(min_x, this.transform.position.y, this.transform.position.z);
            }
            if (this.transform.position.x >= max_x)
            {
                this.transform.position = new Vector3(max_x, this.transform.position.y, this.transform.position.z);
            }

            if (transform.position.y <= min_y)
            {
                transform.position = new Vector3(this.transform.position.x, min_y, this.transform.position.z);
            }
            if (transform.position.y >= max_y)
            {
                transform.position = new Vector3(this.transform.position.x, max_y, this.transform.position.z);
            }
        }
    }
}
