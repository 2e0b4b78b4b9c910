/*
 * Converts between hex strings and integers. "FF" gives 255, and Convert10To16(255, 4) gives
 * "00FF". A value wider than len is not cut short.
 */
using System;

namespace Common
{
    /// <summary>
    /// 进制转换等通用方法
    /// </summary>
    public class Function
    {
        /// <summary>
        /// 十六进制字符串转十进制
        /// </summary>
        public int Convert16To10(string hex)
        {
            return Convert.ToInt32(hex, 16);
        }

        /// <summary>
        /// 十进制转十六进制字符串（大写），左侧补0到len位
        /// </summary>
        public string Convert10To16(int value, int len)
        {
            return value.ToString("X" + len);
        }
    }
}
