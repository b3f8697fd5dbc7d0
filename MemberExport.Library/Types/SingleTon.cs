namespace MemberExport.Library.Types
{
    /// <summary>
    /// Generic SingleTon implementation
    /// </summary>
    public abstract class SingleTon<T> where T : new()
    {
        /// <summary>
        /// internal singleton instance
        /// </summary>
        private static T instance;
        private static readonly object padlock = new object();
        /// <summary>
        /// Initializes static members of the <see cref="SingleTon{T}"/> class.
        /// </summary>
        static SingleTon()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleTon{T}" /> class.
        /// </summary>
        protected SingleTon() { }
        /// <summary>
        /// Instance object
        /// </summary>
        /// <value>The instance.</value>
        public static T Instance
        {
            // The first read creates the instance under a lock, so two threads reading at the same
            // moment get the same one.
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        // Needs the new() constraint on T.
                        instance = new T();
                    }
                }
                return instance;
            }
        }
    }
}
