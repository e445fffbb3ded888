/*
 * Keeps a static list of elements that carry either attached property. When the UI culture helper
 * reports a culture change, it calls UpdateTarget on the binding and multibinding of each property
 * named on those elements. The attached properties hold the DependencyProperty objects to refresh.
 * Setting either one registers the element and hooks Loaded and Unloaded, and setting it to null
 * removes an entry and unhooks them. The helper subscription and the list are created once in the
 * static constructor from the shared factory; without the factory's Lists registration does
 * nothing, and without CoreUI no notification is subscribed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using DORLATO.Dashboard.Core;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.CoreUI.Translate
{
    public class UICultureNotifier : DependencyObject
    {
        #region Dependency Properties

        /// <summary>
        /// Names the element's main property to refresh, for example TextBlock.TextProperty.
        /// </summary>
        public static readonly DependencyProperty DependencyPropertyProperty =
            DependencyProperty.RegisterAttached("DependencyProperty", typeof(DependencyProperty), typeof(UICultureNotifier), new UIPropertyMetadata(null, PropertyChanged));

        /// <summary>
        /// A list of further properties to refresh; entries that are not DependencyProperty objects
        /// are skipped.
        /// </summary>
        public static readonly DependencyProperty DependenciesPropertiesProperty =
            DependencyProperty.RegisterAttached("DependenciesProperties", typeof(IList), typeof(UICultureNotifier), new UIPropertyMetadata(null, PropertyChanged));

        #endregion Dependency Properties

        #region Protected Properties

        protected static IUICultureHelper UICultureHelper { get; private set; }

        protected static IThreadSafeList<DependencyObject> DependencyObjects { get; private set; }

        #endregion Protected Properties

        #region Getters and Setters

        public static DependencyProperty GetDependencyProperty(DependencyObject obj)
        {
            return (DependencyProperty)obj.GetValue(DependencyPropertyProperty);
        }

        public static void SetDependencyProperty(DependencyObject obj, DependencyProperty value)
        {
            obj.SetValue(DependencyPropertyProperty, value);
        }

        public static IList GetDependenciesProperties(DependencyObject obj)
        {
            return (IList)obj.GetValue(DependenciesPropertiesProperty);
        }

        public static void SetDependenciesProperties(DependencyObject obj, IList value)
        {
            obj.SetValue(DependenciesPropertiesProperty, value);
        }

        #endregion Getters and Setters

        #region cctors

        static UICultureNotifier()
        {
            if (Factory.Instance.CoreUI != null)
            {
                UICultureHelper = Factory.Instance.CoreUI.UICultureHelper;
                UICultureHelper.CurrentCultureInfoChanged += UICultureHelper_CurrentCultureInfoChanged;
            }

            if (Factory.Instance.Lists != null)
            {
                DependencyObjects = Factory.Instance.Lists.CreateThreadSafeList<DependencyObject>(false, false);
            }

        }
        #endregion cctors

        #region Event and Delegated Methods

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DependencyObjects != null)
            {
                // Each non-null assignment adds one entry and each null assignment removes one, so
                // an element with both attached properties set is in the list twice.
                if (e.NewValue == null)
                {
                    DependencyObjects.Remove(d);
                }
                else
                {
                    DependencyObjects.Add(d);
                }

                // An element is let go while it is unloaded (its window closed), and taken back
                // when it is loaded again while registered.
                FrameworkElement element = d as FrameworkElement;
                if (element != null)
                {
                    // Handlers are detached before being reattached, so repeated assignments leave
                    // exactly one handler of each kind.
                    element.Loaded -= Element_Loaded;
                    element.Unloaded -= Element_Unloaded;
                    if (e.NewValue != null)
                    {
                        element.Loaded += Element_Loaded;
                        element.Unloaded += Element_Unloaded;
                    }
                }
            }
            
        }

        private static void Element_Loaded(object sender, RoutedEventArgs e)
        {
            DependencyObject d = (DependencyObject)sender;
            // Re-registers an element that is loaded again, without adding a duplicate.
            if (!DependencyObjects.Contains(d))
            {
                DependencyObjects.Add(d);
            }
        }

        private static void Element_Unloaded(object sender, RoutedEventArgs e)
        {
            // Remove is repeated until it returns false, so every copy of the element, including
            // one per attached property, is dropped.
            while (DependencyObjects.Remove((DependencyObject)sender))
            {
            }
        }

        private static void UICultureHelper_CurrentCultureInfoChanged(object sender, EventArgs e)
        {
            // Every registered element is refreshed when the culture changes.
            DependencyObjects.ForEach(NotifyUIChanges);
        }

        #endregion Event and Delegated Methods

        private static void NotifyUIChanges(DependencyObject d)
        {
            DependencyProperty dp = GetDependencyProperty(d);
            NotifyUIChanges(d, dp);

            IList dpList = GetDependenciesProperties(d);
            if (dpList != null)
            {
                foreach (object deprop in dpList)
                {
                    NotifyUIChanges(d, deprop as DependencyProperty);
                }
            }
        }

        private static void NotifyUIChanges(DependencyObject d, DependencyProperty dp)
        {
            if (dp != null)
            {
                // UpdateTarget pushes the current source value into the target again; both a
                // Binding and a MultiBinding, such as EnumTranslate, are looked for because either
                // may be set on the property.
                BindingExpression expression = BindingOperations.GetBindingExpression(d, dp);
                if (expression != null)
                {
                    expression.UpdateTarget();
                }

                MultiBindingExpression multiExpression = BindingOperations.GetMultiBindingExpression(d, dp);
                if (multiExpression != null)
                {
                    multiExpression.UpdateTarget();
                }
            }
        }

    }
}
