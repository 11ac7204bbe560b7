namespace AudienceNetwork.Utility
{
    using UnityEngine;

    internal interface IAdUtilityBridge
    {
        double deviceWidth();
        double deviceHeight();
        double width();
        double height();
        double convert(double deviceSize);
        void prepare();
    }

    internal class AdUtilityBridge : IAdUtilityBridge
    {
        /// <summary>
        /// Built once, on first use of the type, and shared for the rest of the run.
        /// </summary>
        public static readonly IAdUtilityBridge Instance = createInstance();

        internal AdUtilityBridge()
        {
            // no-op
        }

        private static IAdUtilityBridge createInstance()
        {
            // Only Android gets the Android bridge; every other platform gets these fixed values.
            if (Application.platform == RuntimePlatform.Android)
            {
                return new AdUtilityBridgeAndroid();
            }

            return new AdUtilityBridge();
        }

        public virtual double deviceWidth()
        {
            // Fixed values: the 2208×1242 device size is twice the 1104×621 size from
            // width() and height().
            return 2208;
        }

        public virtual double deviceHeight()
        {
            return 1242;
        }

        public virtual double width()
        {
            return 1104;
        }

        public virtual double height()
        {
            return 621;
        }

        public virtual double convert(double deviceSize)
        {
            // Returns 2 whatever deviceSize is passed, matching the 2:1 ratio of the fixed sizes
            // above.
            return 2;
        }

        public virtual void prepare()
        {
            // no-op
        }
    }
}
