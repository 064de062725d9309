/*
 * Holds the string codes that name each kind of field input control. Each constant's value equals
 * its own identifier, so a stored code such as "LISTBOX_ML" matches the constant of the same name
 * by plain string comparison.
 */
namespace BRATALOR.CMS.Controls
{
    public class CCControlType
    {
        //文本框
        public const string TEXTBOX = "TEXTBOX";

        //文本域
        public const string HTMLBOX = "HTMLBOX";

        //列表框类型 (废弃)－－－－－-2008-06-18
        public const string DROPDOWN = "DROPDOWN";
         //列表框类型 (废弃)－－－－－-2008-06-18
        public const string LISTBOX = "LISTBOX";

        //选项框类型(废弃)－－－－－－－2008-06-18
        public const string OPTIONBOX = "OPTIONBOX";
        //日期类型对于field
        public const string DATE = "DATE";

        //树形类型
        public const string TREELOOKUP = "TREELOOKUP";

        //单行文本输入框
        public const string TEXTBOX_SL = "TEXTBOX_SL";
        //多行文本输入框
        public const string TEXTBOX_ML = "TEXTBOX_ML";

        //多选列表框
        public const string OPTIONBOX_CB = "OPTIONBOX_CB";
        //单选列表框
        public const string OPTIONBOX_RB = "OPTIONBOX_RB";

        //单选列表框
        public const string LISTBOX_SL = "LISTBOX_SL";
        //多选列表框
        public const string LISTBOX_ML = "LISTBOX_ML";

        /// <summary>
        /// FILEUPLOAD and DOCUMENT follow the same rule as the codes above: each value is the
        /// constant's own name.
        /// </summary>
        public const string FILEUPLOAD = "FILEUPLOAD";
        public const string DOCUMENT = "DOCUMENT"; 
    }
}
