/*
 * Pairs a title with a body as a record with value equality.
 */
namespace Jalrivio.Native;

public record MarkdownParts(string Title, string Body);
