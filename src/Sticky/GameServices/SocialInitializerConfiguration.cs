/*
 * Exposes the serialized array of social initializer types from the shared configuration asset.
 * The nested class closes SerializedType over ISocialInitializer as a serializable non-generic
 * type.
 */
using Sticky.GameServices;

namespace Sticky.GameServices
{
    public class SocialInitializerConfiguration : ScriptableObjectBase<SocialInitializerConfiguration>
    {
        [System.Serializable]
        public class ISocialInitializerType : SerializedType<ISocialInitializer> { }
        
        [UnityEngine.SerializeField]
		private ISocialInitializerType[] supportedPlatforms;

		public static ISocialInitializerType[] SupportedPlatforms
        {
            get { return instance.supportedPlatforms; }
        }
    }
}
