namespace Jalrivio.Windows.Controls;

/// <summary>
/// One picked file, for upload.
/// </summary>
/// <param name="Read">Reads the bytes on demand.</param>
internal sealed record PickedFile(string Name, long Size, Func<Task<byte[]>> Read);
