// Stand-ins for the content manager's web UI types that the popup page uses: no resources or
// rendering of their own.
using System;
using System.Web.UI;

namespace Tridion.Web.UI.Core.Controls
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ControlResourcesAttribute : Attribute
    {
        public ControlResourcesAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ControlResourcesDependencyAttribute : Attribute
    {
        public ControlResourcesDependencyAttribute(params Type[] types) { }
    }
}

namespace Tridion.Web.UI.Controls
{
    public class Popup : Control { }

    public class Button : Control { }

    public class Stack : Control { }
}

namespace Tridion.Web.UI.Editors.CME.Views.Popups
{
    public class PopupView : Page { }
}
