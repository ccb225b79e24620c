/*
 * Events that steer resource loading: preloading a named list of bundles with completion and
 * progress callbacks, moving a room's or a furniture group's bundles to the front, unloading a
 * room's bundles, and passing a resource version number or a game config JSONObject. Each event
 * that carries data fills its public fields through a static Create overload built on the base
 * Create().
 */
using System;
using System.Collections.Generic;


namespace GameEvents
{
    public class ResourcePreloadBundle : FennoDorEventBase<ResourcePreloadBundle>
    {
        public System.Action doneCallback;
        public System.Action<float> callbackProgress;
        public List<string> assetNames;

        /// <summary>
        /// callbackProgress defaults to null, so receivers must treat the progress callback as
        /// optional; doneCallback is stored as given.
        /// </summary>
        public static ResourcePreloadBundle Create(List<string> loadBundles, System.Action doneCallback, System.Action<float> callbackProgress = null)
        {
            var e = Create();
            e.assetNames = loadBundles;
            // A null list becomes an empty one, so receivers can iterate assetNames without a null
            // check. A non-null list is kept by reference, so later changes by the sender show up
            // in the event.
            if (loadBundles == null)
            {
                e.assetNames = new List<string>();
            }
            e.doneCallback = doneCallback;
            e.callbackProgress = callbackProgress;

            return e;
        }
    }



    public class ResourceSetRoomBundlesToTop : FennoDorEventBase<ResourceSetRoomBundlesToTop>
    {
        public int roomId;

        public static ResourceSetRoomBundlesToTop Create(int roomId)
        {
            ResourceSetRoomBundlesToTop e = Create();
            e.roomId = roomId;
            return e;
        }
    }

    public class ResourceSetFurnitureGroupBundlesToTop : FennoDorEventBase<ResourceSetFurnitureGroupBundlesToTop>
    {
        public int furGroupId;

        public static ResourceSetFurnitureGroupBundlesToTop Create(int furGroupId)
        {
            ResourceSetFurnitureGroupBundlesToTop e = Create();
            e.furGroupId = furGroupId;
            return e;
        }
    }

    public class ResourceUnloadRoomBundles : FennoDorEventBase<ResourceUnloadRoomBundles>
    {
        public int roomId;

        public static ResourceUnloadRoomBundles Create(int roomId)
        {
            ResourceUnloadRoomBundles e = Create();
            e.roomId = roomId;
            return e;
        }
    }


    public class ResourceInitPriority : FennoDorEventBase<ResourceInitPriority>
    {
    }



    public class ResourceCheckResourceVersion : FennoDorEventBase<ResourceCheckResourceVersion>
    {
        public uint version;

        public static ResourceCheckResourceVersion Create(uint version)
        {
            ResourceCheckResourceVersion e = Create();
            e.version = version;
            return e;
        }
    }

    public class ResourceOtaConfigGot : FennoDorEventBase<ResourceOtaConfigGot>
    {
        /// <summary>
        /// The reference is stored as passed, so the receiver sees the sender's JSONObject and any
        /// later changes to it.
        /// </summary>
        public JSONObject gameConfig;

        public static ResourceOtaConfigGot Create(JSONObject gameConfig)
        {
            ResourceOtaConfigGot e = Create();
            e.gameConfig = gameConfig;
            return e;
        }
    }

    public class ResourcePrintUpdatePriority : FennoDorEventBase<ResourcePrintUpdatePriority>
    {
    }
}
