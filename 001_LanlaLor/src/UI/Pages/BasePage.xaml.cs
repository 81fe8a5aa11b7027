/*
 * Gives content pages two optional callbacks, set beforehand, that run as the page's parent
 * changes: one when the page is attached and one when it is detached.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract class BasePage : Xamarin.Forms.ContentPage
    {
        private Func<Task> _loadDataFunc;
        private Action _disposeAction;

        public void SetDisposeBindingContext(Action disposeAction)
        {
            _disposeAction = disposeAction;
        }

        public void SetLoadDataAction(Func<Task> func)
        {
            _loadDataFunc = func;
        }
        protected override void OnParentSet()
        {
            base.OnParentSet();

            // A null parent means the page was just removed, so the dispose callback runs; any
            // non-null parent, including a repeated one, reruns the load callback.
            if (this.Parent == null)
            {
                _disposeAction?.Invoke();
            }
            else
            {
                // The returned task is not awaited, so this method returns before loading
                // completes.
                _loadDataFunc?.Invoke();
            }
        }
    }

}
