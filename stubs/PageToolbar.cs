// Stand-in for the application framework's page toolbar: buttons that AbpPageHeader shows.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Volo.Abp.UI.Navigation;

public class PageToolbar
{
    public List<PageToolbarButton> Buttons { get; } = new();

    public PageToolbar AddButton(string text, Func<Task> clicked, string icon = null)
    {
        Buttons.Add(new PageToolbarButton(text, clicked, icon));
        return this;
    }
}

public record PageToolbarButton(string Text, Func<Task> Clicked, string Icon);
