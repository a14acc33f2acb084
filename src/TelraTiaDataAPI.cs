// The framework's data API namespace, imported by HouseMenuAudioController; nothing of it is used.
namespace TelraTia.Data.API
{
}
