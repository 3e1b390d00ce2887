/*
 * Evaluates comparison strings from data against two floats.
 */
using UnityEngine;

// 操作符辅助类
public static class ak_OperatorHelper {
    public static float precision = 0.00001f;

    // 解析比较操作符
    public static bool PaserOperator(string op, float a, float b) {
        bool result = true;
        switch (op) {
        // 相等操作符
        case "=":
            // Example: 0.1+0.2 "=" 0.3 is true.
            result = Mathf.Abs(a - b) < precision;
            break;
        // 大于操作符
        case ">":
            result = (a > b);
            break;
        // 小于操作符
        case "<":
            result = (a < b);
            break;
        // 大于等于操作符
        case ">=":
            result = (a >= b);
            break;
        // 小于等于操作符
        case "<=":
            result = (a <= b);
            break;
        }
        // An unrecognised operator string yields true.
        return result;
    }
}
