// Stand-in for the ControlFreak2 input plug-in (which cannot be had here): only its namespace, which
// CameraControl imports and does not use.
namespace ControlFreak2
{
    public static class CF2Input
    {
    }
}
