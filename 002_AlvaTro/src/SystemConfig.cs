/*
 * Holds static server addresses and converts a build timestamp string into a compact version
 * number. GetCompileVersion splits on spaces, keeps the date part and the time part, and drops any
 * weekday part in between. It reformats the result as yyyyMMddHHmmss and returns "9999" when the
 * part count is unexpected.
 */
using System;

namespace AlvaTro
{
    /**
     * 系统配置
     */
    public class SystemConfig
    {
        /**
         * 获取编译版本 号
         */
        public static string GetCompileVersion(string time)
        {
            string systemDateTime = string.Empty;
            string[] myArr = time.Split(' ');
            // Three parts are date, weekday and time, so parts 0 and 2 are kept. Four parts means
            // one extra token before the time, so parts 0 and 3 are kept.
            if (myArr.Length == 3)
            {
                systemDateTime = systemDateTime + myArr[0] + " " + myArr[2];
                // DateTime.Parse uses the current culture and throws FormatException on text it
                // cannot read.
                return DateTime.Parse(systemDateTime).ToString("yyyyMMddHHmmss");
            }
            else if (myArr.Length == 4)
            {
                systemDateTime = systemDateTime + myArr[0] + " " + myArr[3];
                return DateTime.Parse(systemDateTime).ToString("yyyyMMddHHmmss");
            }

            // Any other part count, such as a string with no spaces, yields this fallback.
            return "9999";
        }
        /**
        * 服务端地址
        */
        public static String ServerUrl;
        /**
         * wms服务
         */
        public static String WmsServerUrl;



    }
}
