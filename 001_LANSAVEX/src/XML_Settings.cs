namespace LANSAVEX
{
    /// <summary>
    /// Window positions and language kept in Configure.xml; the defaults are the values loadXML falls back to.
    /// </summary>
    class XML_Settings
    {
        public string strLeft = "0";
        public string strTop = "0";
        public string strRight = "650";
        public string strBottom = "650";
        public string strWidh = "650";
        public string strHeight = "650";
        public string strCameraSelecterLeft = "0";
        public string strCameraSelecterTop = "0";
        public string strCameraSelecterRight = "100";
        public string strCameraSelecterBottom = "100";
        public string strCameraSelecterWidh = "100";
        public string strCameraSelecterHeight = "100";
        public string strLanguage = "English";
    }
}
