/*
 * Drives the look of one board tile. It picks a sprite and a rotation from which orthogonal
 * neighbours in boardModel.board hold the same value as val, switches the dot, star and finishStar
 * marker objects on and off, tints the tile from the Settings colour tables, and fades the dot out
 * over time. UpdateSprite sorts pos into one of four corners, four edges or the interior, because
 * each has a different set of neighbours inside the board, and then chooses from the s2, s3 or s4
 * sprite groups. val, pos and boardModel are assigned from outside and read directly by
 * UpdateSprite, so they must be set before it runs. The marker methods only call SetActive, while
 * DisableDot hands the dot to a coroutine that hides it once its fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects a SpriteRenderer on the same GameObject: the alert methods and UpdateSprite fetch it
/// with GetComponent on every call rather than caching it.
/// </summary>
public class TileController : MonoBehaviour {
    /// <summary>
    /// UpdateSprite uses s2 on corners, s3 on edges and s4 in the interior when every neighbour it
    /// checks holds the same value as val.
    /// </summary>
    public Sprite s1;
    public Sprite s2;
    public Sprite s3;
    public Sprite s4;

    /// <summary>
    /// Interior variants, chosen by UpdateSprite from how many of the four neighbours differ: s4_l
    /// for one, s4_lb or s4_lr for two, s4_lbr for three and s4_full for four, each with a rotation
    /// picked by which neighbours differ.
    /// </summary>
    public Sprite s4_l;
    public Sprite s4_lb;
    public Sprite s4_lr;
    public Sprite s4_lbr;
    public Sprite s4_full;

    /// <summary>
    /// Edge variants, chosen by UpdateSprite when one, two or all three in-board neighbours of an
    /// edge tile differ from val.
    /// </summary>
    public Sprite s3_l;
    public Sprite s3_b;
    public Sprite s3_r;
    public Sprite s3_lb;
    public Sprite s3_br;
    public Sprite s3_lr;
    public Sprite s3_lbr;

    /// <summary>
    /// Corner variants, chosen by UpdateSprite when one or both in-board neighbours of a corner
    /// tile differ from val.
    /// </summary>
    public Sprite s2_l;
    public Sprite s2_b;
    public Sprite s2_lb;

    /// <summary>
    /// UpdateSprite gives star and finishStar the opposite of the tile's rotation, which keeps them
    /// upright when they are parented to this tile.
    /// </summary>
    public GameObject star;
    /// <summary>
    /// The dot is the only marker that DisableDot fades; the coroutine drives its SpriteRenderer
    /// alpha down to zero.
    /// </summary>
    public GameObject dot;
    public GameObject finishStar;

    /// <summary>
    /// The tile's value; UpdateSprite treats a neighbouring board cell as matching only when it
    /// equals this number exactly.
    /// </summary>
    int _val;
    public int val { get {return _val;} set{_val = value;} }
    /// <summary>
    /// x is the first index and y the second index into boardModel.board, and both are compared
    /// against 0 and dimension minus one to decide whether the tile is a corner, an edge or an
    /// interior tile.
    /// </summary>
    Vec2 _pos;
    public Vec2 pos { get { return _pos; } set { _pos = value; } }

    /// <summary>
    /// UpdateSprite reads this board's cells and dimension; nothing in this class assigns it, so it
    /// must be set before UpdateSprite runs.
    /// </summary>
    BoardModel _boardModel;
    public BoardModel boardModel { get { return _boardModel; } set { _boardModel = value; } }

    /// <summary>
    /// Empty: the tile does no setup of its own, so val, pos and boardModel come only through their
    /// setters.
    /// </summary>
    void Start () {
    }

    /// <summary>
    /// Empty, so the tile changes only when its public methods are called; the dot fade runs as a
    /// coroutine instead of here.
    /// </summary>
    void Update () {
    }

    /// <summary>
    /// Starts a 0.4 second fade and returns at once; the dot is deactivated only when the coroutine
    /// finishes, so dot.activeSelf still reads true right after this call.
    /// </summary>
    public void DisableDot() {
        StartCoroutine(DisableDotSched(0.4f));
    }

    /// <summary>
    /// Shows the dot and hides the star; finishStar is left as it is.
    /// </summary>
    public void ActiveDot() {
        star.SetActive(false);
        dot.SetActive(true);
    }

    /// <summary>
    /// Shows the star in place of the dot; finishStar is left as it is.
    /// </summary>
    public void ActiveStar() {
        dot.SetActive(false);
        star.SetActive(true);
    }

    /// <summary>
    /// Swaps the star for finishStar; the dot's state is not touched.
    /// </summary>
    public void ActiveFinishStar() {
        star.SetActive(false);
        finishStar.SetActive(true);
    }

    /// <summary>
    /// Tints the whole tile with the alert colour for the current page; Settings.currentPage
    /// indexes ALERT_COLORS directly, so it must lie within that table.
    /// </summary>
    public void ActiveAlert() {
        GetComponent<SpriteRenderer>().color = Settings.ALERT_COLORS[Settings.currentPage];
    }

    /// <summary>
    /// Sets the page's normal colour from ACTIVE_COLORS, using the same index as ActiveAlert so
    /// that both colours belong to the same page.
    /// </summary>
    public void DeactiveAlert() {
        GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
    }

    /// <summary>
    /// Hides the dot and the star but leaves finishStar active if it was shown. Unity also calls a
    /// MonoBehaviour method with this name in the editor when the component is added or reset from
    /// the inspector.
    /// </summary>
    public void Reset() {
        dot.SetActive(false);
        star.SetActive(false);
    }

    /// <summary>
    /// Fades the dot's alpha from its current value to zero over overTime seconds, one step per
    /// frame, then hides it. With overTime 0 the loop body never runs, so there is no division by
    /// zero and the dot is hidden at once.
    /// </summary>
    IEnumerator DisableDotSched(float overTime) {
        // The colour is captured once at the start, so r, g and b stay fixed and only alpha is
        // interpolated away from this value.
        Color orgColor = dot.GetComponent<SpriteRenderer>().color;

        float time = Time.time;
        while (Time.time < time + overTime) {
            // The fraction is the share of overTime already elapsed: with a starting alpha of 1
            // and overTime 0.4, at 0.1 s the fraction is 0.25 and alpha is 0.75. Mathf.Lerp clamps
            // the fraction to 1.
            float a = Mathf.Lerp(orgColor.a, 0.0f, (Time.time - time) / overTime);
            dot.GetComponent<SpriteRenderer>().color = new Color(orgColor.r, orgColor.g, orgColor.b, a);

            // Waits one frame before the next step.
            yield return null;
        }
        // The last pass through the loop ends with a fraction below 1, so alpha is set to zero
        // explicitly before the dot is turned off.
        dot.GetComponent<SpriteRenderer>().color = new Color(orgColor.r, orgColor.g, orgColor.b, 0);
        dot.SetActive(false);
        // The hidden dot gets its starting colour back, so a later ActiveDot shows it again.
        dot.GetComponent<SpriteRenderer>().color = orgColor;
    }

    /// <summary>
    /// Picks the tile's sprite and rotation from which in-board orthogonal neighbours hold the same
    /// value as val. Each branch reads only neighbours that exist for its position, but a corner
    /// always reads the cell one step inward on both axes, so the board must be at least two cells
    /// in each dimension or the board index goes out of range.
    /// </summary>
    public void UpdateSprite() {
        // In this column the neighbour one step inward is at x+1 and is named right.
        if (_pos.x == 0) {
            // Corner at x 0, y 0: only right (x+1) and bottom (y+1) exist. Both matching gives s2,
            // right alone gives s2_l, bottom alone gives s2_b and neither gives s2_lb, and every
            // case turns the tile 180 degrees.
            if (_pos.y == 0) {
                bool right = _val == _boardModel.board[_pos.x + 1, _pos.y];
                bool bottom = _val == _boardModel.board[_pos.x, _pos.y + 1];

                if (right && bottom) {
                    GetComponent<SpriteRenderer>().sprite = s2;
                    transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                } else if (right) {
                    GetComponent<SpriteRenderer>().sprite = s2_l;
                    transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                } else if (bottom) {
                    GetComponent<SpriteRenderer>().sprite = s2_b;
                    transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                } else {
                    GetComponent<SpriteRenderer>().sprite = s2_lb;
                    transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                }
            } else if (_pos.y == _boardModel.dimension.y - 1) {
                // Corner at x 0 and the last y: right is x+1 and top is y-1. Right alone gives
                // s2_b and top alone gives s2_l, the reverse of the corner above, and every case
                // turns the tile -90 degrees.
                bool right = _val == _boardModel.board[_pos.x + 1, _pos.y];
                bool top = _val == _boardModel.board[_pos.x, _pos.y - 1];

                if (right && top) {
                    GetComponent<SpriteRenderer>().sprite = s2;
                    transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                } else if (right) {
                    GetComponent<SpriteRenderer>().sprite = s2_b;
                    transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                } else if (top) {
                    GetComponent<SpriteRenderer>().sprite = s2_l;
                    transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                } else {
                    GetComponent<SpriteRenderer>().sprite = s2_lb;
                    transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                }
            } else {
                // Edge at x 0 with y between the ends: index 0 is the cell at y-1, index 1 is the
                // cell at y+1 and index 2 is the cell at x+1.
                int[] DX = {0,0,1};
                int[] DY = {-1,1,0};
                // Every entry starts true, and an entry turns false when that neighbour's value
                // differs from val.
                bool[] fStatus = {true, true, true};

                for (int i = 0; i < 3; i++) {
                    if (_val != _boardModel.board[_pos.x + DX[i], _pos.y + DY[i]]) {
                        fStatus[i] = false;
                    }
                }

                // count is the number of differing neighbours, from 0 to 3, so the default case
                // below cannot be reached.
                int count = 0;
                for (int i = 0; i < fStatus.Length; i++) {
                    if (!fStatus[i]) {
                        count++;
                    }
                }

                switch(count) {
                    case 0:
                        GetComponent<SpriteRenderer>().sprite = s3;
                        transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        break;
                    // Exactly one entry is false, and the chain finds it. For example, val 5 with
                    // 5 at y-1, 7 at y+1 and 5 at x+1 gives fStatus true, false, true, count 1 and
                    // sprite s3_l.
                    case 1:
                        if (!fStatus[0]) {
                            GetComponent<SpriteRenderer>().sprite = s3_r;
                            transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                            star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                            finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        } else if (!fStatus[1]) {
                            GetComponent<SpriteRenderer>().sprite = s3_l;
                            transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                            star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                            finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        } else if (!fStatus[2]) {
                            GetComponent<SpriteRenderer>().sprite = s3_b;
                            transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                            star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                            finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        }
                        break;
                    // With two of three differing, exactly one entry is true, so the chain tests
                    // which neighbour still matches: only x+1 gives s3_lr, only y+1 gives s3_br
                    // and only y-1 gives s3_lb.
                    case 2:
                        if (fStatus[2]) {
                            GetComponent<SpriteRenderer>().sprite = s3_lr;
                            transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                            star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                            finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        } else if (fStatus[1]) {
                            GetComponent<SpriteRenderer>().sprite = s3_br;
                            transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                            star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                            finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        } else if (fStatus[0]) {
                            GetComponent<SpriteRenderer>().sprite = s3_lb;
                            transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                            star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                            finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        }
                        break;
                    case 3:
                        GetComponent<SpriteRenderer>().sprite = s3_lbr;
                        transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        break;
                    default:
                        break;
                }
            }
        } else if (_pos.x == _boardModel.dimension.x - 1) {
            // In the last column the neighbour one step inward is at x-1 and is named left.
            if (_pos.y == 0) {
                // Corner at the last x and y 0: left alone gives s2_b, bottom alone gives s2_l,
                // and every case turns the tile 90 degrees.
                bool left = _val == _boardModel.board[_pos.x - 1, _pos.y];
                bool bottom = _val == _boardModel.board[_pos.x, _pos.y + 1];

                if (left && bottom) {
                    GetComponent<SpriteRenderer>().sprite = s2;
                    transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                } else if (left) {
                    GetComponent<SpriteRenderer>().sprite = s2_b;
                    transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                } else if (bottom) {
                    GetComponent<SpriteRenderer>().sprite = s2_l;
                    transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                } else {
                    GetComponent<SpriteRenderer>().sprite = s2_lb;
                    transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                }
            } else if (_pos.y == _boardModel.dimension.y - 1) {
                // Corner at the last x and the last y: no rotation is set here, so the tile and
                // its star objects keep whatever localRotation they already have. Left alone gives
                // s2_l and top alone gives s2_b.
                bool left = _val == _boardModel.board[_pos.x - 1, _pos.y];
                bool top = _val == _boardModel.board[_pos.x, _pos.y - 1];

                if (left && top) {
                    GetComponent<SpriteRenderer>().sprite = s2;
                } else if (left) {
                    GetComponent<SpriteRenderer>().sprite = s2_l;
                } else if (top) {
                    GetComponent<SpriteRenderer>().sprite = s2_b;
                } else {
                    GetComponent<SpriteRenderer>().sprite = s2_lb;
                }
            } else {
                // Edge on the last column: index 0 is x-1, index 1 is y-1 and index 2 is y+1, and
                // none of the cases in this branch sets a rotation.
                int[] DX = {-1,0,0};
                int[] DY = {0,-1,1};
                bool[] fStatus = {true, true, true};

                for (int i = 0; i < 3; i++) {
                    if (_val != _boardModel.board[_pos.x + DX[i], _pos.y + DY[i]]) {
                        fStatus[i] = false;
                    }
                }

                int count = 0;
                for (int i = 0; i < fStatus.Length; i++) {
                    if (!fStatus[i]) {
                        count++;
                    }
                }

                switch(count) {
                    case 0:
                        GetComponent<SpriteRenderer>().sprite = s3;
                        break;
                    // One differing neighbour: x-1 gives s3_b, y-1 gives s3_l and y+1 gives s3_r.
                    case 1:
                        if (!fStatus[0]) {
                            GetComponent<SpriteRenderer>().sprite = s3_b;
                        } else if (!fStatus[1]) {
                            GetComponent<SpriteRenderer>().sprite = s3_l;
                        } else if (!fStatus[2]) {
                            GetComponent<SpriteRenderer>().sprite = s3_r;
                        }
                        break;
                    // The single matching neighbour decides: x-1 gives s3_lr, y-1 gives s3_br and
                    // y+1 gives s3_lb.
                    case 2:
                        if (fStatus[0]) {
                            GetComponent<SpriteRenderer>().sprite = s3_lr;
                        } else if (fStatus[1]) {
                            GetComponent<SpriteRenderer>().sprite = s3_br;
                        } else if (fStatus[2]) {
                            GetComponent<SpriteRenderer>().sprite = s3_lb;
                        }
                        break;
                    case 3:
                        GetComponent<SpriteRenderer>().sprite = s3_lbr;
                        break;
                    default:
                        break;
                }
            }
        } else if (_pos.y == 0) {
            // Edge at y 0 away from the corners: index 0 is y+1, index 1 is x-1 and index 2 is
            // x+1, and every case turns the tile 90 degrees.
            int[] DX = {0,-1,1};
            int[] DY = {1,0,0};
            bool[] fStatus = {true, true, true};

            for (int i = 0; i < 3; i++) {
                if (_val != _boardModel.board[_pos.x + DX[i], _pos.y + DY[i]]) {
                    fStatus[i] = false;
                }
            }

            int count = 0;
            for (int i = 0; i < fStatus.Length; i++) {
                if (!fStatus[i]) {
                    count++;
                }
            }

            // The index-to-sprite mapping matches the last-column edge: one difference at index 0,
            // 1 or 2 gives s3_b, s3_l or s3_r, and with two differences the single matching index
            // 0, 1 or 2 gives s3_lr, s3_br or s3_lb.
            switch(count) {
                case 0:
                    GetComponent<SpriteRenderer>().sprite = s3;
                    transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    break;
                case 1:
                    if (!fStatus[0]) {
                        GetComponent<SpriteRenderer>().sprite = s3_b;
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    } else if (!fStatus[1]) {
                        GetComponent<SpriteRenderer>().sprite = s3_l;
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    } else if (!fStatus[2]) {
                        GetComponent<SpriteRenderer>().sprite = s3_r;
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    }
                    break;
                case 2:
                    if (fStatus[0]) {
                        GetComponent<SpriteRenderer>().sprite = s3_lr;
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    } else if (fStatus[1]) {
                        GetComponent<SpriteRenderer>().sprite = s3_br;
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    } else if (fStatus[2]) {
                        GetComponent<SpriteRenderer>().sprite = s3_lb;
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    }
                    break;
                case 3:
                    GetComponent<SpriteRenderer>().sprite = s3_lbr;
                    transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    break;
                default:
                    break;
            }
        } else if (_pos.y == _boardModel.dimension.y - 1) {
            // Edge at the last y away from the corners: index 0 is y-1, index 1 is x+1 and index 2
            // is x-1. The switch maps indices to sprites as on the y 0 edge, but every case turns
            // the tile -90 degrees.
            int[] DX = {0,1,-1};
            int[] DY = {-1,0,0};
            bool[] fStatus = {true, true, true};

            for (int i = 0; i < 3; i++) {
                if (_val != _boardModel.board[_pos.x + DX[i], _pos.y + DY[i]]) {
                    fStatus[i] = false;
                }
            }

            int count = 0;
            for (int i = 0; i < fStatus.Length; i++) {
                if (!fStatus[i]) {
                    count++;
                }
            }

            switch(count) {
                case 0:
                    GetComponent<SpriteRenderer>().sprite = s3;
                    transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    break;
                case 1:
                    if (!fStatus[0]) {
                        GetComponent<SpriteRenderer>().sprite = s3_b;
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    } else if (!fStatus[1]) {
                        GetComponent<SpriteRenderer>().sprite = s3_l;
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    } else if (!fStatus[2]) {
                        GetComponent<SpriteRenderer>().sprite = s3_r;
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    }
                    break;
                case 2:
                    if (fStatus[0]) {
                        GetComponent<SpriteRenderer>().sprite = s3_lr;
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    } else if (fStatus[1]) {
                        GetComponent<SpriteRenderer>().sprite = s3_br;
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    } else if (fStatus[2]) {
                        GetComponent<SpriteRenderer>().sprite = s3_lb;
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    }
                    break;
                case 3:
                    GetComponent<SpriteRenderer>().sprite = s3_lbr;
                    transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    break;
                default:
                    break;
            }

        } else {
            // Interior tile with all four neighbours: index 0 is x-1, index 1 is y-1, index 2 is
            // y+1 and index 3 is x+1. Unlike the edges, the sprite depends mostly on the count,
            // and the rotation shows which sides differ.
            int[] DX = {-1,0,0,1};
            int[] DY = {0,-1,1,0};
            bool[] fStatus = {true, true, true, true};

            for (int i = 0; i < 4; i++) {
                if (_val != _boardModel.board[_pos.x + DX[i], _pos.y + DY[i]]) {
                    fStatus[i] = false;
                }
            }

            int count = 0;
            for (int i = 0; i < fStatus.Length; i++) {
                if (!fStatus[i]) {
                    count++;
                }
            }

            // Cases 0 and 4 set only the sprite, so any rotation from an earlier call stays in
            // place.
            switch(count) {
                case 0:
                    GetComponent<SpriteRenderer>().sprite = s4;
                    break;
                // One differing neighbour always gives s4_l: x-1 differing turns 90, y+1 turns 180
                // and x+1 turns -90, while y-1 differing keeps the current rotation because no
                // branch sets one for it.
                case 1:
                    GetComponent<SpriteRenderer>().sprite = s4_l;

                    if (!fStatus[0]) {
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    } else if (!fStatus[2]) {
                        transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                    } else if (!fStatus[3]) {
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    }
                    break;
                // Two differ: an opposite pair (x-1 with x+1, or y-1 with y+1) gives s4_lr, and a
                // pair sharing a corner gives s4_lb. For example, x-1 and y+1 differing gives
                // s4_lb turned 90 degrees.
                case 2:
                    // This pair (x-1 and y-1) and the pair y-1 and y+1 set no rotation, so the
                    // tile keeps its previous one.
                    if (!fStatus[0] && !fStatus[1]) {
                        GetComponent<SpriteRenderer>().sprite = s4_lb;
                    } else if (!fStatus[0] && !fStatus[2]) {
                        GetComponent<SpriteRenderer>().sprite = s4_lb;
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    } else if (!fStatus[0] && !fStatus[3]) {
                        GetComponent<SpriteRenderer>().sprite = s4_lr;
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    } else if (!fStatus[1] && !fStatus[2]) {
                        GetComponent<SpriteRenderer>().sprite = s4_lr;
                    } else if (!fStatus[1] && !fStatus[3]) {
                        GetComponent<SpriteRenderer>().sprite = s4_lb;
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    } else if (!fStatus[2] && !fStatus[3]) {
                        GetComponent<SpriteRenderer>().sprite = s4_lb;
                        transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                    }
                    break;
                // Three differ, so exactly one entry is true: only y+1 matching turns -90, only
                // y-1 turns 90 and only x-1 turns 180. If only x+1 matches, no branch runs and the
                // rotation is left as it was.
                case 3:
                    GetComponent<SpriteRenderer>().sprite = s4_lbr;

                    if (fStatus[2]) {
                        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    } else if (fStatus[1]) {
                        transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    } else if (fStatus[0]) {
                        transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
                        star.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                        finishStar.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
                    }
                    break;
                case 4:
                    GetComponent<SpriteRenderer>().sprite = s4_full;
                    break;
                default:
                    break;
            }
        }
    }
}
