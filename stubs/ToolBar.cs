// Stand-in for the MudBlazor extension package's toolbar parts
// (CodeBeam.MudBlazor.Extensions.Components): a toolbar button's settings, its extra colours and
// the Material Design icon names, handed on to MudBlazor's own icons.
using MudBlazor;

namespace CodeBeam.MudBlazor.Extensions.Components;

public enum ExtendedColor
{
    Default,
    Info,
}

public class ToolBarButton
{
    public string Text { get; set; }
    public Variant Variant { get; set; }
    public string Icon { get; set; }
    public bool Disabled { get; set; }
    public ExtendedColor ExtendedColor { get; set; }
}

public static class MdiIcons
{
    public const string ModeExpand = Icons.Material.Filled.UnfoldMore;
    public const string ModeCollapse = Icons.Material.Filled.UnfoldLess;
}
