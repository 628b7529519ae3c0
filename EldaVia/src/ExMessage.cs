namespace EldaVia;

internal static class ExMessage
{
    ///-------------------------------------------------------------------
    /// <summary>
    /// Shows a message and the exception behind it in an InfoBox titled with the
    /// code position.
    /// </summary>
    /// <param name="p_message">what could not be done</param>
    /// <param name="p_codePos">the code position, e.g. "mal357"</param>
    /// <param name="p_exception">the exception caught</param>
    ///-------------------------------------------------------------------
    public static void Show(string p_message, string p_codePos, Exception p_exception)
    {
        InfoBox.Display(p_message + "\n\n" + p_exception.ToString(), p_codePos);
    } // end of Show
}
