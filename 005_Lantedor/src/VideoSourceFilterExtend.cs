using System;
using Lantedor.Sdk.Media;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    //! WARNING: This class is generate do not edit
    internal static class VideoSourceFilterExtentions
    {
        [BridgeConversion(typeof(Sdk.Media.Bridge.VideoSourceFilter), typeof(Sdk.Media.VideoSourceFilter), false)]
        internal static Lantedor.Sdk.Media.VideoSourceFilter ToInternal(this Sdk.Media.Bridge.VideoSourceFilter instance)
        {
            if (instance == null)
            {
                return null;
            }

            return instance.VideoSourceFilterInstance;
        }
        
    }

    internal static class VideoSourceFilterBaseExtentions
    {
        [BridgeConversion(typeof(Sdk.Media.Bridge.VideoSourceFilterBase), typeof(Sdk.Media.VideoSourceFilterBase), false)]
        internal static Lantedor.Sdk.Media.VideoSourceFilterBase ToInternal(this Sdk.Media.Bridge.VideoSourceFilterBase instance)
        {
            if (instance == null)
            {
                return null;
            }

            return instance.VideoSourceFilterBaseInstance;
        }        

        [BridgeConversion(typeof(Sdk.Media.VideoSourceFilter), typeof(Sdk.Media.Bridge.VideoSourceFilter), true)]
        internal static TReturn ToBridge<TReturn>(this Lantedor.Sdk.Media.VideoSourceFilterBase instance) where TReturn : Sdk.Media.Bridge.VideoSourceFilterBase
        {
            Sdk.Media.Bridge.VideoSourceFilterBase retVal = null;

                
            if (instance is Lantedor.Sdk.Media.VideoSourceFilter) 
            {  
                retVal = new Sdk.Media.Bridge.VideoSourceFilter((Lantedor.Sdk.Media.VideoSourceFilter)(object)instance);
            } 
            else //! case that should never happen but in a case we are not throwing NotImplementedException
            {                 
                throw new System.ArgumentOutOfRangeException();                              
            } 

            return (TReturn)(object)retVal; 
        }
    }
}
