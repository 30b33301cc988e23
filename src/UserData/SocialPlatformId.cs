/*
 * Lower-case platform names in UserData, a separate enum from the top-level SocialPlatformId.
 */
namespace UserData {
    public enum SocialPlatformId {
        facebook,
        twitter,
        weibo,
        brarolin,
        email
    }
}
