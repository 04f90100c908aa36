/*
 * Draws distinct random integers from an inclusive range, retrying until enough unique values are
 * collected.
 */
using UnityEngine;
using System.Collections;
using System;

public class GetRandoms : MonoBehaviour
{
    /// <summary>
    /// 对象:产生范围 不重复随机数
    /// _sum=总数
    /// _max=最大范围
    /// _min=最小范围
    /// </summary>
    public static int[] getRandoms(int _sum, int _max, int _min = 0)
    {
        int[] _array = new int[_sum];
        int i = 0;
        Hashtable _hashtable = new Hashtable();
        int _n = 0;
        // _sum must not exceed _max - _min + 1, the count of values in the range, because the loop
        // stops only once it has that many distinct values.
        while (_hashtable.Count < _sum)
        {
            // The integer Range excludes its upper bound, hence the +1, so getRandoms(3, 5) draws
            // from 0 to 5 and might give {4, 0, 2}.
            int _value = UnityEngine.Random.Range(_min, _max + 1);
            if (!_hashtable.ContainsValue(_value))
            {
                _hashtable.Add(_value, _value);
                _array[i] = _value;
                i++;
            }
            _n++;
        }
        return _array;
    }

}
