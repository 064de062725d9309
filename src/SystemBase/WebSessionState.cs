using System;

namespace BRATALOR.SystemBase
{
    /// <summary>
    /// The state that a CMS site keeps for a user in Session["SessionState"].
    /// </summary>
    [Serializable]
    public class WebSessionState
    {
    }
}
