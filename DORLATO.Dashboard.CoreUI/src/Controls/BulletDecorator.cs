/*
 * Wraps the platform bullet decorator so its bullet can be styled through a BulletTemplate
 * property. The constructor puts a plain Control in the bullet slot, and each later change of
 * BulletTemplate assigns the new template to that control.
 */
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.CoreUI.Controls
{
    public class BulletDecorator : System.Windows.Controls.Primitives.BulletDecorator
    {
        public static readonly DependencyProperty BulletTemplateProperty = DependencyProperty.Register("BulletTemplate", typeof(ControlTemplate), typeof(BulletDecorator), new UIPropertyMetadata(null, BulletTemplateChanged));

        public ControlTemplate BulletTemplate
        {
            get { return (ControlTemplate)this.GetValue(BulletTemplateProperty); }
            set { this.SetValue(BulletTemplateProperty, value); }
        }

        /// <summary>
        /// Holds the same control as base.Bullet, but typed as Control so that a template can be
        /// assigned to it.
        /// </summary>
        private Control _bullet;

        public new Control Bullet
        {
            get
            {
                return this._bullet;
            }
            set
            {
                this._bullet = value;
                base.Bullet = value;
            }
        }

        private static void BulletTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var bullet = d as BulletDecorator;
            if (bullet != null)
            {
                // A new value that is not a ControlTemplate, including null, clears the bullet's
                // template.
                bullet.Bullet.Template = e.NewValue as ControlTemplate;
            }
        }

        public BulletDecorator()
        {
            this.Bullet = new Control();
        }
    }
}
