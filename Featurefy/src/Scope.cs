namespace Featurefy
{
    /// <summary>
    /// Whether a feature describes a single stroke or a group of strokes.
    /// </summary>
    public enum Scope
    {
        Single,
        Multiple_Dynamic
    }
}
