/*
 * Describes one filter popover: its id and options, plus callbacks that read and write the chosen
 * values. The optional members are read and write callbacks for subteam and negation flags, along
 * with CoverParents and SubteamsOffered predicates.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;
namespace Jalrivio.Windows.Views;

internal sealed class FilterPopoverSpec
{
  public required String Id { get; init; }
  public required IReadOnlyList<PopOption> Options { get; init; }
  public required Func<IReadOnlyCollection<String>> Get { get; init; }
  public required Action<IReadOnlyList<String>> Set { get; init; }
  public Func<Boolean>? CoverParents { get; init; }
  public Func<Boolean>? SubteamsOffered { get; init; }
  public Func<Boolean>? Subteams { get; init; }
  public Action<Boolean>? SetSubteams { get; init; }
  public Func<Boolean>? Not { get; init; }
  public Action<Boolean>? SetNot { get; init; }
}
