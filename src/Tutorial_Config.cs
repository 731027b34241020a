namespace PaperCraft
{
    class Tutorial_Config
    {
        //Open up the content/binxxx and go to this relative path
        //Find the directory to content and use it like below
        public const string MapTutorial1 = "Dialog/Tutorials/mapTut1";
        public const string ShipTutorial1 = "Dialog/Tutorials/h2pController";
        public const string ShipTutorial2 = "Dialog/Tutorials/h2pHUD";
        public const string StoreTutorial1 = "Dialog/Tutorials/h2pOverview";
        public const string StoreTutorial2 = "Dialog/Tutorials/StoreTut1";
        /// <summary>
        /// The store's third tutorial image is the trial warning.
        /// </summary>
        public const string StoreTutorial3 = "Dialog/Tutorials/TrialWarning";
    }
}
