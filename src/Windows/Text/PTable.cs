/*
 * Declares a table content block as a list of cell rows.
 */
using System.Collections.Generic;

namespace Jalrivio.Windows.Text
{
	/// <summary>
	/// Rows may hold different numbers of cells; nothing here checks.
	/// </summary>
	public sealed record PTable(IReadOnlyList<IReadOnlyList<PCell>> Rows) : PBlock;
}
