/*
 * Declares a static string-to-string map shared by all instances and starting null, plus a
 * constructor that does nothing.
 */
using System.Collections.Generic;

public partial class LocalScript {

    public static Dictionary<string, string> m_Scripts = null;

    #region Init

    public LocalScript()
    {
    }

    #endregion
}
