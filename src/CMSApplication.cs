/*
 * Holds one shared application object, created on the first read of Instance, whose
 * AllProcessNodeList carries eight workflow process nodes, each pairing a number, a display name
 * and a code.
 */
using System.Collections.Generic;
using BRATALOR.CMS.Model;

namespace BRATALOR.CMS
{
    public class CMSApplication
    {
        private static CMSApplication instance = null;

        public List<ProcessNodeModel> AllProcessNodeList = null;

        /// <summary>
        /// The first read creates the object and calls Start before returning it; every later read
        /// returns the same object kept in the static field.
        /// </summary>
        public static CMSApplication Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CMSApplication();
                    instance.Start();
                }
                return instance;
            }
        }

        public CMSApplication()
        {
            // Entries keep insertion order, not numeric order: NEW (-1) comes first, while EXPORT
            // (-2) and WORD (-3) come last.
            AllProcessNodeList = new List<ProcessNodeModel>();
            AllProcessNodeList.Add(new ProcessNodeModel(-1, "录入", "NEW"));
            AllProcessNodeList.Add(new ProcessNodeModel(0, "更新", "UPDATE"));
            AllProcessNodeList.Add(new ProcessNodeModel(1, "标引", "MARK"));
            AllProcessNodeList.Add(new ProcessNodeModel(2, "校对", "VERIFY"));
            AllProcessNodeList.Add(new ProcessNodeModel(3, "发布", "PUBLISH"));
            AllProcessNodeList.Add(new ProcessNodeModel(4, "删除", "DELETE"));
            AllProcessNodeList.Add(new ProcessNodeModel(-2, "导出", "EXPORT"));
            AllProcessNodeList.Add(new ProcessNodeModel(-3, "导出WORD", "WORD"));
        }

        public void Start()
        {
        }
    }
}
