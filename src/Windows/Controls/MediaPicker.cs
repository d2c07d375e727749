/*
 * Turns picker choices, drag-and-drop or clipboard data, and test-injected paths into PickedFile
 * entries, each holding a name, a size and a deferred byte reader, and writes attachment bytes out
 * through a save picker or a launched temp file. TestMode, read from the environment, lets each
 * picker and the launcher be replaced by paths from further variables. Pickers are bound to
 * BoxTextView.WindowHandle before they are shown. Names pass through MediaRules.SafeFileName
 * before saving or opening.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Text;
using Windows.ApplicationModel.DataTransfer;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.System;
using WinRT.Interop;

namespace Jalrivio.Windows.Controls;

/// <summary>
/// Picks, drags and pastes media files, and saves or opens attachments.
/// </summary>
internal static class MediaPicker
{
    /// <summary>
    /// True only when JALRIVIO_SOURCE equals "offline" in any letter case; an unset variable fails
    /// the pattern and yields false.
    /// </summary>
    private static bool TestMode =>
        System.Environment.GetEnvironmentVariable("JALRIVIO_SOURCE") is { } v && v.Equals("offline", System.StringComparison.OrdinalIgnoreCase);

    public static PickedFile FromPath(string path)
    {
        var info = new FileInfo(path);
        // The size is read now through FileInfo, but the bytes are read only when the reader
        // delegate is invoked, so the file must still exist at that point.
        return new PickedFile(Path.GetFileName(path), info.Length, () => File.ReadAllBytesAsync(path));
    }

    /// <summary>A picker-chosen file, read on demand. The size is -1 when it cannot be read.</summary>
    public static async Task<PickedFile> FromStorageFile(StorageFile f)
    {
        long size = -1;
        // Any failure while reading properties is swallowed, leaving the documented -1 size
        // instead of failing the whole pick.
        try { size = (long)(await f.GetBasicPropertiesAsync()).Size; } catch { }
        // The StorageFile is captured, so its contents are read from the picker's grant each time
        // the delegate runs.
        return new PickedFile(f.Name, size, async () =>
        {
            var buf = await FileIO.ReadBufferAsync(f);
            return buf.ToArray();
        });
    }

    public static async Task<List<PickedFile>> PickAsync(bool picture)
    {
        var outList = new List<PickedFile>();
        // Test-only file injection: JALRIVIO_TEST_PICK holds '|'-separated paths the open picker
        // would otherwise choose.
        if (TestMode &&
            System.Environment.GetEnvironmentVariable("JALRIVIO_TEST_PICK") is { Length: > 0 } testPick)
        {
            // Empty segments from doubled or trailing '|' are dropped, and paths that do not exist
            // are skipped silently, so the list can come back empty.
            foreach (var p in testPick.Split('|', StringSplitOptions.RemoveEmptyEntries))
                if (File.Exists(p)) outList.Add(FromPath(p));
            return outList;
        }

        // Picture mode limits the filter to MediaRules.PictureExtensions, while other mode adds
        // "*" so any file type can be chosen.
        var picker = new FileOpenPicker { SuggestedStartLocation = picture ? PickerLocationId.PicturesLibrary : PickerLocationId.DocumentsLibrary };
        if (picture)
            foreach (var e in MediaRules.PictureExtensions) picker.FileTypeFilter.Add(e);
        else
            picker.FileTypeFilter.Add("*");
        // A desktop app must attach the picker to its window handle before showing it.
        InitializeWithWindow.Initialize(picker, BoxTextView.WindowHandle);
        IReadOnlyList<StorageFile> files = await picker.PickMultipleFilesAsync();
        foreach (StorageFile f in files) outList.Add(await FromStorageFile(f));
        return outList;
    }

    /// <summary>Pick .md/.markdown/.txt files to import as notes: filter to text types.</summary>
    public static async Task<List<PickedFile>> PickMarkdownAsync()
    {
        var outList = new List<PickedFile>();
        // Test-only file injection, same contract as PickAsync (JALRIVIO_TEST_PICK paths).
        if (TestMode &&
            System.Environment.GetEnvironmentVariable("JALRIVIO_TEST_PICK") is { Length: > 0 } testPick)
        {
            foreach (var p in testPick.Split('|', StringSplitOptions.RemoveEmptyEntries))
                if (File.Exists(p)) outList.Add(FromPath(p));
            return outList;
        }

        var picker = new FileOpenPicker { SuggestedStartLocation = PickerLocationId.DocumentsLibrary };
        // Unlike PickAsync, there is no "*" fallback: only MarkdownImportRules.Extensions are
        // offered.
        foreach (var e in MarkdownImportRules.Extensions) picker.FileTypeFilter.Add(e);
        InitializeWithWindow.Initialize(picker, BoxTextView.WindowHandle);
        IReadOnlyList<StorageFile> files = await picker.PickMultipleFilesAsync();
        foreach (StorageFile f in files) outList.Add(await FromStorageFile(f));
        return outList;
    }

    public static async Task<List<PickedFile>> FromDataView(DataPackageView v, bool bitmapOnly)
    {
        var outList = new List<PickedFile>();
        // Storage items take priority: dropped or copied files become entries, and folders or
        // other non-file items are ignored.
        if (v.Contains(StandardDataFormats.StorageItems))
        {
            IReadOnlyList<IStorageItem> items = await v.GetStorageItemsAsync();
            foreach (IStorageItem it in items)
                if (it is StorageFile f) outList.Add(await FromStorageFile(f));
            // Falls through to the bitmap check only when no storage item was a file.
            if (outList.Count > 0) return outList;
        }
        // With bitmapOnly set, a bitmap that comes alongside HTML or text is skipped, so the
        // result is empty in that case.
        if (v.Contains(StandardDataFormats.Bitmap) && !(bitmapOnly && (v.Contains(StandardDataFormats.Html) || v.Contains(StandardDataFormats.Text))))
        {
            var bytes = new byte[0];
            RandomAccessStreamReference stream = await v.GetBitmapAsync();
            using (IRandomAccessStreamWithContentType rs = await stream.OpenReadAsync())
            {
                var decoder = await BitmapDecoder.CreateAsync(rs);
                // The bitmap is decoded to premultiplied BGRA8 so it can be re-encoded as PNG
                // whatever its source format.
                using var soft = await decoder.GetSoftwareBitmapAsync(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied);
                using var ms = new InMemoryRandomAccessStream();
                BitmapEncoder enc = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, ms);
                enc.SetSoftwareBitmap(soft);
                await enc.FlushAsync();
                bytes = new byte[ms.Size];
                ms.Seek(0);
                // The whole encoded PNG is read back from position 0 into an array sized from the
                // stream.
                await ms.ReadAsync(bytes.AsBuffer(), (uint)ms.Size, InputStreamOptions.None);
            }
            // The bytes already exist, so the reader returns them without any further I/O, under
            // the fixed name image.png.
            outList.Add(new PickedFile("image.png", bytes.Length, () => Task.FromResult(bytes)));
        }
        return outList;
    }

    public static async Task<bool> SaveAsync(string name, byte[] bytes)
    {
        name = MediaRules.SafeFileName(name);
        if (TestMode &&
            System.Environment.GetEnvironmentVariable("JALRIVIO_TEST_SAVE") is { Length: > 0 } dest)
        {
            await File.WriteAllBytesAsync(dest, bytes);
            return true;
        }
        var picker = new FileSavePicker
        {
            SuggestedFileName = Path.GetFileNameWithoutExtension(name),
            SuggestedStartLocation = PickerLocationId.Downloads
        };
        string ext = MediaRules.ExtOf(name);
        // The save picker needs at least one type choice. For example, if ExtOf returns ".pdf",
        // the label is "PDF file" with [".pdf"]; an empty extension gives "File" with ["."].
        picker.FileTypeChoices.Add(ext.Length > 0 ? ext.TrimStart('.').ToUpperInvariant() + " file" : "File", ext.Length > 0 ? new System.Collections.Generic.List<string> { ext } : new System.Collections.Generic.List<string> { "." });
        InitializeWithWindow.Initialize(picker, BoxTextView.WindowHandle);
        StorageFile f = await picker.PickSaveFileAsync();
        // A null file means the user cancelled, reported as false with nothing written.
        if (f is null) return false;
        await FileIO.WriteBytesAsync(f, bytes);
        return true;
    }

    public static async Task<string> OpenAsync(string name, byte[] bytes)
    {
        name = MediaRules.SafeFileName(name);
        // Each open gets its own GUID folder, so opening two attachments with the same name does
        // not overwrite the earlier temp copy.
        string dir = Path.Combine(Path.GetTempPath(), "Jalrivio", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, name);
        await File.WriteAllBytesAsync(path, bytes);
        // With JALRIVIO_TEST_NOLAUNCH set to any value, the file is still written but not
        // launched, and its path is returned.
        if (TestMode && System.Environment.GetEnvironmentVariable("JALRIVIO_TEST_NOLAUNCH") is not null) return path;
        StorageFile f = await StorageFile.GetFileFromPathAsync(path);
        // TreatAsUntrusted asks the launcher to handle the temp file as coming from an untrusted
        // source.
        await Launcher.LaunchFileAsync(f, new LauncherOptions { TreatAsUntrusted = true });
        return path;
    }
}
