/// <summary>
/// Top-level social platforms: Facebook is 0 and Twitter is 1.
/// </summary>
public enum SocialPlatformId {
    FACEBOOK,
    TWITTER
}
