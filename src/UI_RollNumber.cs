/*
 * Animates a number as vertical digit strips: each go_digits entry is a column whose y position
 * selects the shown digit, and go_digits[0] is the ones place. SetInitNum snaps columns to a
 * value. Play sets a speed and move flag per column, and Update scrolls the flagged columns
 * upward, wrapping them, until mAnimTotalTime seconds pass, then snaps to the final value. Start
 * allocates the per-column arrays, so Play needs it to have run.
 */
using UnityEngine;

public class UI_RollNumber : MonoBehaviour {

    public GameObject[] go_digits;

    private bool[] move;

    private float[] moveSpeed;

    public float mNumUpdateTime;

    private int mStartValue;

    private int mFinalValue;

    private int mIntervalValue;

    private bool mUpdating;

    private int curValue;

    private int intervalHeight = 30;

    private float mAnimTotalTime =30;


    void Start ()
    {
        moveSpeed = new float[go_digits.Length];
        move = new bool[go_digits.Length];

        for (int i = 0; i < move.Length; i++)
        {
            move[i] = false;
        }

    }

    /// <summary>
    /// 初始化数字
    /// </summary>
    /// <param name="num"></param>
    public void SetInitNum(int num)
    {
        string str1 = num.ToString();

        for (int i = 0; i < go_digits.Length; i++)
        {
            // Digits are read right to left, so go_digits[i] gets the 10^i digit; higher strips show 0.
            // Negative numbers throw on the '-'.
            int _value = i < str1.Length ? int.Parse( str1[str1.Length-i - 1 ] .ToString()) : 0;//获得存储对应go的值
            // Digit d sits at y = 30 * d - 150, e.g. 0 at -150 and 7 at 60.
            go_digits[i].transform.localPosition = new Vector3(go_digits[i].transform.localPosition.x, intervalHeight * -5 + _value * intervalHeight, 0);
        }
        curValue = num;
    }

    /// <summary>
    /// 播放红包滚动，外界调用的接口
    /// </summary>
    /// <param name="_StartValue">初始值</param>
    /// <param name="_finalValue">目标值</param>
    public void Play(int _StartValue, int _finalValue)
    {
        // A call mid-animation snaps to the pending final value and restarts from there; a final
        // value not above the start just snaps. Column i moves at (final / 10^i - start / 10^i)
        // steps per second. From 120 to 150, column 0 gets 30, column 1 gets 3 and column 2 gets
        // 0. Same-length values move only the columns below the first differing digit, here the
        // lower two.
        if (mUpdating)
        {
            mUpdating = false;
            SetInitNum(mFinalValue);
            Play(_finalValue);
            return;
        }

        if (_StartValue >= _finalValue)
        {
            SetInitNum(_finalValue);
            return;
        }

        for (int i = 0; i < move.Length; i++)
        {
            move[i] = false;
        }
        for (int i = 0; i < moveSpeed.Length; i++)
        {
            moveSpeed[i] = 0;
        }

        if (_StartValue == _finalValue)
        {
            return;
        }

        mStartValue = _StartValue;
        mFinalValue = _finalValue;
        mNumUpdateTime = 0;
        mFinalValue = _finalValue;
        mStartValue = _StartValue;
        mIntervalValue = mFinalValue - mStartValue;//本次总数值

        string finalStr = _finalValue.ToString();
        string currentStr = _StartValue.ToString();

        int differentNum = finalStr.Length;
        int start = 0;

        if (finalStr.Length != currentStr.Length)
        {
            differentNum = finalStr.Length;
        }
        else
        {
            for (int i = 0; i < finalStr.Length; i++)
            {
                if (finalStr[i] != currentStr[i])
                {
                    start = i;
                    break;
                }
            }
            differentNum -= start;
        }
        for (int i = 0; i < _finalValue.ToString().Length; i++)
        {
            moveSpeed[i] = ((int)(mFinalValue / Mathf.Pow(10, i)) - (int)(mStartValue / Mathf.Pow(10, i))) * intervalHeight / mAnimTotalTime;//变化速度
        }

        for (int i = 0; i < differentNum; i++)
        {
            move[i] = true;
        }
        mUpdating = true;
    }

    public void Play(int _finalValue)
    {
        Play(curValue, _finalValue);
    }

    void Update()
    {
        // Flagged columns move toward y 180 and drop by 300, ten digits, once at or past 150, so
        // they keep cycling through 0 to 9.
        if (mUpdating)
        {
            mNumUpdateTime += Time.deltaTime;

            if (mNumUpdateTime < mAnimTotalTime)
            {
                for (int i = 0; i < go_digits.Length; i++)
                {
                    if (move[i])
                    {
                        go_digits[i].transform.localPosition = Vector3.MoveTowards(go_digits[i].transform.localPosition, new Vector3(go_digits[i].transform.localPosition.x, intervalHeight * 6, 0), moveSpeed[i] * Time.deltaTime);
                        if (go_digits[i].transform.localPosition.y >= intervalHeight * 5)
                        {
                            go_digits[i].transform.localPosition = new Vector3(go_digits[i].transform.localPosition.x, go_digits[i].transform.localPosition.y - intervalHeight * 10, 0);
                        }
                    }
                }
            }
            else
            {
                SetInitNum(mFinalValue);
                mUpdating = false;
            }
        }
    }
}
