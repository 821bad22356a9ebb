/*
 * Builds a random string of the requested length from digits, printable ASCII symbols, lowercase
 * and uppercase letters, choosing only among the categories whose flags are true. The
 * cryptographic generator is created once per call and passed to Next, which draws uniform
 * integers by rejection sampling.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptData
{
    class RandomString
    {
        #region 生成n位随机密
        internal static string CreateRandomizer(int intLength, bool booNumber, bool booSign, bool booSmallword, bool booBigword)
        {
            //为了生成一串指定长度的密码, 这里利用了AscII码中的一些特性, 结合随机数的上、下限, 可以获得1个介于指定上、下限之间的整数             
            // 48 ~ 57为数字 97 ~ 122为小写字母 65 ~ 90为大写字母 再通过AscII码中的其他字符得到一些特殊字符,就可以实现需要的功能了。
            using (RandomNumberGenerator random = new RNGCryptoServiceProvider())
            {
                int intWordNum = 0;    // 当前取得的有效字符数
                int intRandomNum = 0;
                string strRandomizer = "";
                // The loop ends only after intLength characters are accepted, so a positive length
                // needs at least one flag set to true.
                while (intWordNum < intLength)
                {
                    // Next(1, 5) yields 1 to 4 with equal chance. A draw for a disabled category
                    // is discarded, so every enabled category is equally likely for each accepted
                    // character.
                    intRandomNum = Next(random, 1, 5); //在4种字符类型范围内随机获取一个数
                    if (intRandomNum == 1 && booNumber)   //获取数字
                    {
                        intRandomNum = Next(random, 0, 10);
                        // Characters are prepended rather than appended. Since each one is drawn
                        // independently, the order does not change the distribution.
                        strRandomizer = intRandomNum + strRandomizer;
                        intWordNum++;
                    }
                    else if (intRandomNum == 2 && booSign)  //获取符号
                    { 
                        // Each of the four symbol ranges (33–47, 58–64, 91–96, 123–126) gets a
                        // quarter chance whatever its size. So one of the 4 characters in 123–126
                        // is likelier than one of the 15 in 33–47.
                        intRandomNum = Next(random, 1, 5);
                        //由于我想得到的符号内容分布不是连续的，当随机到2时，我又把这4种情况随机了下，丰富了符号串内容
                        if (intRandomNum == 1)
                        {
                            intRandomNum = Next(random, 33, 48);
                            strRandomizer = ((char)intRandomNum) + strRandomizer;
                            intWordNum++;
                            continue;
                        }
                        if (intRandomNum == 2)
                        {
                            intRandomNum = Next(random, 58, 65);
                            strRandomizer = ((char)intRandomNum) + strRandomizer;
                            intWordNum++;
                            continue;
                        }
                        if (intRandomNum == 3)
                        {
                            intRandomNum = Next(random, 91, 97);
                            strRandomizer = ((char)intRandomNum) + strRandomizer;
                            intWordNum++;
                            continue;
                        }
                        if (intRandomNum == 4)
                        {
                            intRandomNum = Next(random, 123, 127);
                            strRandomizer = ((char)intRandomNum) + strRandomizer;
                            intWordNum++;
                            continue;
                        }
                    }
                    else if (intRandomNum == 3 && booSmallword)   //获取小写字母
                    {
                        intRandomNum = Next(random, 97, 123);
                        strRandomizer = ((char)intRandomNum) + strRandomizer;
                        intWordNum++;
                    }
                    else if (intRandomNum == 4 && booBigword)   //获取大写字母
                    {
                        intRandomNum = Next(random, 65, 91);
                        strRandomizer = ((char)intRandomNum) + strRandomizer;
                        intWordNum++;
                    }
                    else
                        continue;
                }
                return strRandomizer;
            }
        }

        // 在[minValue, maxValue)范围内获取一个均匀分布的随机整数
        private static int Next(RandomNumberGenerator random, int minValue, int maxValue)
        {
            // maxValue must exceed minValue, because a range of 0 would make the modulo divide by
            // zero.
            uint range = (uint)(maxValue - minValue);
            // limit is the largest multiple of range that is not above uint.MaxValue. For range
            // 10, uint.MaxValue % 10 is 5, so limit is 4294967290. The six values from there up
            // are redrawn, leaving each remainder equally common.
            uint limit = uint.MaxValue - (uint.MaxValue % range);
            byte[] buffer = new byte[4];
            uint value;
            do
            {
                random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return minValue + (int)(value % range);
        }
        #endregion
    }
}
