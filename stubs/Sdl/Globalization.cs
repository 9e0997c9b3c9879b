// Stand-in for the host editor's API (Sdl.Core.Globalization): only what the plug-in calls.
namespace Sdl.Core.Globalization
{
    /// <summary>
    /// How far a translation has been confirmed.
    /// </summary>
    public enum ConfirmationLevel
    {
        Unspecified,
        Draft
    }
}
