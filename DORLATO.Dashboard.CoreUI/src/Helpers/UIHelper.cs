using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace DORLATO.Dashboard.CoreUI.Helpers
{
    /// <summary>
    /// Walks and changes the element trees: ancestor search, hit testing and moving an element to
    /// another parent.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// The nearest element of type T, starting with the element itself and going up through
        /// visual parents, or logical parents where there is no visual one. Null when none.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject element)
            where T : DependencyObject
        {
            return FindAncestor<T>(element, null);
        }

        /// <summary>
        /// Same search, which gives up (null) on reaching an element of type stopAt before
        /// finding a T. A null stopAt searches up to the root.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject element, Type stopAt)
            where T : DependencyObject
        {
            DependencyObject current = element;

            while (current != null)
            {
                T found = current as T;
                if (found != null)
                {
                    return found;
                }

                if (stopAt != null && stopAt.IsInstanceOfType(current))
                {
                    return null;
                }

                current = GetParent(current);
            }

            return null;
        }

        /// <summary>
        /// The element of type T under pt (in the container's coordinates), found from the
        /// element hit there up to the container. Null when nothing, or no T, is hit.
        /// </summary>
        public static T GetElementFromPoint<T>(UIElement container, Point pt)
            where T : DependencyObject
        {
            var hit = container.InputHitTest(pt) as DependencyObject;
            DependencyObject current = hit;

            while (current != null && !ReferenceEquals(current, container))
            {
                T found = current as T;
                if (found != null)
                {
                    return found;
                }

                current = GetParent(current);
            }

            return null;
        }

        /// <summary>
        /// Takes the element out of its parent (an items control among them) and puts it in
        /// newParent (as the content of a content control or presenter, the child of a decorator,
        /// or a child of a panel). A null newParent only detaches it. Returns the parent it had,
        /// so it can be given back.
        /// </summary>
        /// <exception cref="NotSupportedException">newParent cannot hold a child.</exception>
        public static DependencyObject ChangeParent(DependencyObject element, DependencyObject newParent)
        {
            if (element == null)
            {
                return null;
            }

            DependencyObject oldParent = GetHoldingParent(element);

            if (ReferenceEquals(oldParent, newParent))
            {
                return oldParent;
            }

            if (oldParent != null)
            {
                RemoveChild(oldParent, element);
            }

            if (newParent != null)
            {
                AddChild(newParent, element);
            }

            return oldParent;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            DependencyObject parent = null;

            // Content elements (Run, Hyperlink...) are not visuals; they only have logical parents.
            if (element is Visual || element is Visual3D)
            {
                parent = VisualTreeHelper.GetParent(element);
            }

            return parent ?? LogicalTreeHelper.GetParent(element);
        }

        /// <summary>
        /// The logical parent when there is one; an element shown by a template's presenter has
        /// only its visual parent. An item of an ItemsSource has the panel of its items control
        /// for parent, which takes no child: the items control holds it.
        /// </summary>
        private static DependencyObject GetHoldingParent(DependencyObject element)
        {
            DependencyObject parent = LogicalTreeHelper.GetParent(element);

            if (parent == null && (element is Visual || element is Visual3D))
            {
                parent = VisualTreeHelper.GetParent(element);
            }

            return ItemsControl.GetItemsOwner(parent) ?? parent;
        }

        private static void RemoveChild(DependencyObject parent, DependencyObject child)
        {
            var itemsControl = parent as ItemsControl;
            if (itemsControl != null)
            {
                (itemsControl.ItemsSource as IList ?? itemsControl.Items).Remove(child);
                return;
            }

            var contentControl = parent as ContentControl;
            if (contentControl != null)
            {
                if (ReferenceEquals(contentControl.Content, child))
                {
                    contentControl.Content = null;
                }
                return;
            }

            var presenter = parent as ContentPresenter;
            if (presenter != null)
            {
                if (ReferenceEquals(presenter.Content, child))
                {
                    presenter.Content = null;
                }
                return;
            }

            var decorator = parent as Decorator;
            if (decorator != null)
            {
                if (ReferenceEquals(decorator.Child, child))
                {
                    decorator.Child = null;
                }
                return;
            }

            var panel = parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(child as UIElement);
            }
        }

        private static void AddChild(DependencyObject parent, DependencyObject child)
        {
            var contentControl = parent as ContentControl;
            if (contentControl != null)
            {
                contentControl.Content = child;
                return;
            }

            var presenter = parent as ContentPresenter;
            if (presenter != null)
            {
                presenter.Content = child;
                return;
            }

            var decorator = parent as Decorator;
            if (decorator != null)
            {
                decorator.Child = (UIElement)child;
                return;
            }

            var panel = parent as Panel;
            if (panel != null)
            {
                panel.Children.Add((UIElement)child);
                return;
            }

            throw new NotSupportedException(parent.GetType().FullName);
        }
    }
}
