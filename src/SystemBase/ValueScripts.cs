namespace BRATALOR.SystemBase
{
    /// <summary>
    /// Rules for the values that the field editors keep as text.
    /// </summary>
    public class ValueScripts
    {
        //选项框的两个值之间的分隔符
        public const string OPTIONBOX_SPLIT = ",";

        public static string[] Split(string mValue)
        {
            return mValue.Split(new string[] { OPTIONBOX_SPLIT }, System.StringSplitOptions.None);
        }
    }
}
