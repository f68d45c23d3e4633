/*
 * Keeps the template's link list and SelectedSource in step both ways. Picking a link writes its
 * Source. Setting SelectedSource from any side selects the link with an equal Source and raises
 * SelectedSourceChanged with the new Uri. The list is found in OnApplyTemplate, so before that
 * only the property and the event work.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Presentation;

namespace GALDEVIO.ModernUI.Windows.Controls
{
    /// <summary>
    /// A row of tab links above a ModernFrame that shows the page at SelectedSource. The template
    /// part PART_LinkList is a ListBox of the Links.
    /// </summary>
    [TemplatePart(Name = "PART_LinkList", Type = typeof(ListBox))]
    public class ModernTab : Control
    {
        public static readonly DependencyProperty LinksProperty = DependencyProperty.Register("Links", typeof(LinkCollection), typeof(ModernTab));
        public static readonly DependencyProperty SelectedSourceProperty = DependencyProperty.Register("SelectedSource", typeof(Uri), typeof(ModernTab),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedSourceChanged));

        public event EventHandler<SourceEventArgs> SelectedSourceChanged;

        private ListBox m_LinkList = null;

        static ModernTab()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernTab), new FrameworkPropertyMetadata(typeof(ModernTab)));
        }

        public ModernTab()
        {
            // Each tab gets its own collection, set without a local value so a binding on Links is
            // kept.
            SetCurrentValue(LinksProperty, new LinkCollection());
        }

        public LinkCollection Links
        {
            get { return (LinkCollection)GetValue(LinksProperty); }
            set { SetValue(LinksProperty, value); }
        }

        public Uri SelectedSource
        {
            get { return (Uri)GetValue(SelectedSourceProperty); }
            set { SetValue(SelectedSourceProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            // The template can be applied again; unhooking keeps the old list from still writing
            // SelectedSource.
            if(m_LinkList != null)
                m_LinkList.SelectionChanged -= OnLinkListSelectionChanged;
            base.OnApplyTemplate();
            m_LinkList = GetTemplateChild("PART_LinkList") as ListBox;
            if(m_LinkList != null)
            {
                m_LinkList.SelectionChanged += OnLinkListSelectionChanged;
                // Selects the link for a SelectedSource set before the template was applied.
                SelectLinkOfSource();
            }
        }

        private void OnLinkListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Link link = m_LinkList.SelectedItem as Link;
            // Skips the write when the Source already matches; a selection cleared to no Link
            // leaves SelectedSource unchanged.
            if(link != null && link.Source != SelectedSource)
                SetCurrentValue(SelectedSourceProperty, link.Source);
        }

        private void SelectLinkOfSource()
        {
            if(m_LinkList == null)
                return;
            Link selected = null;
            // The first link with an equal Source wins; with none, or with null Links, the
            // selection is cleared. Setting it raises SelectionChanged, which finds the Source
            // already equal and writes nothing.
            if(Links != null)
                foreach(Link link in Links)
                    if(link.Source == SelectedSource)
                    {
                        selected = link;
                        break;
                    }
            m_LinkList.SelectedItem = selected;
        }

        private static void OnSelectedSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ModernTab tab = (ModernTab)o;
            // The list is updated before listeners hear of the change.
            tab.SelectLinkOfSource();
            EventHandler<SourceEventArgs> handler = tab.SelectedSourceChanged;
            if(handler != null)
                handler(tab, new SourceEventArgs((Uri)e.NewValue));
        }
    }
}
