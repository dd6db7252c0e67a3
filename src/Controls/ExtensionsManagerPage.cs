/*
 * Declares a popup view with no members of its own; its attributes register its resource group by
 * name and list Popup, Button and Stack as controls whose resources it depends on.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Web.UI;

using Tridion.Web.UI.Controls;
using Tridion.Web.UI.Core.Controls;
using Tridion.Web.UI.Editors.CME;
using Tridion.Web.UI.Editors.CME.Views;
using Tridion.Web.UI.Editors.CME.Views.Popups;

namespace Dormedor.Extensions.Controls
{
    [ControlResources("Dormedor.Extensions.Controls.ExtensionsManagerPage")]
    [ControlResourcesDependency(typeof(Popup), typeof(Button), typeof(Stack))]
    public class ExtensionsManagerPage : PopupView
    {
    }
}
