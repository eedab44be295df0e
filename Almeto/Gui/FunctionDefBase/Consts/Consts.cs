// The bases of the screens' constant classes (Almeto/Gui/FunctionDef3/Consts); the screens add their own values.
namespace Almeto.Gui.FunctionDefBase.Consts
{
    public class ScreenNames { }
}

namespace Almeto.Gui.FunctionDefBase.Consts.Cmd
{
    public class Keys { }
    public class Names { }
    public class Values { }
}

namespace Almeto.Gui.FunctionDefBase.Consts.Ctrl
{
    public class Events { }
    public class Names { }
    public class Props { }
}

namespace Almeto.Gui.FunctionDefBase.Consts.MsgAdptr
{
    public class Clipboard { }
    public class Thumbnail { }
}

namespace Almeto.Gui.FunctionDefBase.Consts.PDS
{
    public class Keys { }
    public class Tags { }
    public class Types { }
}

namespace Almeto.Gui.FunctionDefBase.Consts.Scripts
{
    public class DlgNames { }
    public class FileNames { }
}

namespace Almeto.Gui.FunctionDefBase.Consts.SessionData
{
    public class Keys { }
    public class Values { }
}

namespace Almeto.Gui.FunctionDefBase.Consts.Svc
{
    /// <summary>
    /// Each service class nests MsgIDs, Keys and Values; a screen's constant class for that service
    /// derives from these nested classes.
    /// </summary>
    public class AppCtrl { public class MsgIDs { } public class Keys { } public class Values { } }
    public class FileInfo { public class MsgIDs { } public class Keys { } public class Values { } }
    public class ImageMgr { public class MsgIDs { } public class Keys { } public class Values { } }
    public class Persistent { public class MsgIDs { } public class Keys { } public class Values { } }
    public class PhotoCard { public class MsgIDs { } public class Keys { } public class Values { } }
}
