namespace EldaVia;

public enum CheckResult
{
   OK                   = 1,
   Redirected           = 2,
   Timeout              = 4,
   Warning              = 5,
   Url_not_accessible   = 10,
   No_Internet          = 15,
   Url_Connect_error    = 20,
   Code_error           = 22,
   Url_not_found        = 24
}

//--------------------------------------------------------------

public enum FilePathInfoType
{
   Drive          = 1,
   Dirs           = 2,    /* all dirs without driveprefix */
   File           = 3,    /* filename without driveprefix, dirs and extension */
   Ext            = 4,    /* extension without dot */
   LastDir        = 8,    /* only the last dirname */

   Drive_Dir      = 10,
   Drive_Dir_File = 20,
   Dir_File_Ext   = 30,
   File_Ext       = 40,
   Complete       = 60
}

//--------------------------------------------------------------

/// <summary>
/// The style of button icons on the main form.
/// </summary>
public enum IconStyles
{
   /// <summary>
   /// Use a square frame for button icons
   /// </summary>
   Square = 0,

   /// <summary>
   /// Use a circular frame for button icons
   /// </summary>
   Circle = 1,

   /// <summary>
   /// Use a square icon with rounded corners
   /// </summary>
   RoundedCorners = 2,
}

//--------------------------------------------------------------

public enum KnownFolder
{
   Documents,
   Downloads,
   Music,
   Pictures,
   SavedGames,
}

//--------------------------------------------------------------

public enum LinkTypes
{
   unknown = 0,
   program = 1,
   webpage = 2,
   document = 3,
}
