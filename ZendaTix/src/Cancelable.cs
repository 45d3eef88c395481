namespace ZendaTix
{
    /// <summary>
    /// Base of the steps of the work: Canceled turns true once the user asked the main form to
    /// cancel. Without a form nothing is ever canceled.
    /// </summary>
    public class Cancelable
    {
        private readonly MainForm cancelSource;

        public Cancelable(MainForm parent)
        {
            this.cancelSource = parent;
        }

        protected bool Canceled
        {
            get { return this.cancelSource != null && this.cancelSource.CancelRequested; }
        }
    }
}
