namespace EasyAbp.Abp.DynamicMenu.Localization;

/// <summary>The module's texts; they stand in DynamicMenuResource.resx beside this file.</summary>
public class DynamicMenuResource
{
}
