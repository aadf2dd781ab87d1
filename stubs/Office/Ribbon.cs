// Stand-in for the VSTO ribbon runtime (Microsoft.Office.Tools.Ribbon): ribbons, tabs, groups and the
// controls the add-in's ribbon uses, kept as plain objects a host can draw. PerformClick,
// RaiseTextChanged and RaiseLoad let a host play the user's and Office's part.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs { }
    public class RibbonUIEventArgs : EventArgs { }

    public class RibbonFactory
    {
        internal readonly List<RibbonBase> Ribbons = new List<RibbonBase>();
        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonEditBox CreateRibbonEditBox() => new RibbonEditBox();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonCheckBox CreateRibbonCheckBox() => new RibbonCheckBox();
        public RibbonLabel CreateRibbonLabel() => new RibbonLabel();
    }

    /// <summary>A ribbon registers itself with the factory it is built with.</summary>
    public class RibbonBase : Component
    {
        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public event RibbonUIEventHandler Load;
        /// <summary>Office loading the ribbon.</summary>
        public void RaiseLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout = true) { }
        public void PerformLayout() { }
    }

    /// <summary>Base of the add-in's ThisRibbonCollection: finds the ribbons built with its factory, or registered.</summary>
    public abstract class RibbonCollectionBase
    {
        readonly RibbonFactory factory;
        protected RibbonCollectionBase(RibbonFactory factory) { this.factory = factory; }
        public void Register(params RibbonBase[] ribbons) => factory.Ribbons.AddRange(ribbons.Except(factory.Ribbons));
        public T GetRibbon<T>() where T : RibbonBase => factory.Ribbons.OfType<T>().FirstOrDefault();
    }

    public abstract class RibbonComponent
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool Visible { get; set; } = true;
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout = true) { }
        public void PerformLayout() { }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        public bool Enabled { get; set; } = true;
    }

    public class RibbonTab : RibbonComponent
    {
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonComponent
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonEditBox : RibbonControl
    {
        public string SizeString { get; set; }
        /// <summary>Setting Text does not raise TextChanged (as in Office); a user edit does.</summary>
        public string Text { get; set; }
        public event RibbonControlEventHandler TextChanged;
        /// <summary>The user has typed into the box (set Text first).</summary>
        public void RaiseTextChanged() => TextChanged?.Invoke(this, new RibbonControlEventArgs());
    }

    public class RibbonButton : RibbonControl
    {
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }
        public System.Drawing.Image Image { get; set; }
        public bool ShowImage { get; set; }
        public event RibbonControlEventHandler Click;
        /// <summary>The user clicks the button (the host decides whether it is visible and enabled).</summary>
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }

    public class RibbonCheckBox : RibbonControl
    {
        public bool Checked { get; set; }
    }

    public class RibbonLabel : RibbonControl { }
}
