using System;

namespace BRATALOR.SystemBase
{
    /// <summary>
    /// An error of the CMS with its error code, such as E01001.
    /// </summary>
    [Serializable]
    public class XFException : Exception
    {
        private string code;

        public XFException(string mCode, string mMessage)
            : base(mMessage)
        {
            code = mCode;
        }

        public string Code
        {
            get { return code; }
        }
    }
}
