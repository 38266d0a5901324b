// Stand-in for the application framework's entity-action registry: a page registers actions under
// its own type, and AbpEntityActions shows them on each row beside the row's own actions.
using System;
using System.Collections.Generic;

namespace Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;

public class EntityActionClickArgs
{
    public EntityActionClickArgs(object item) => Item = item;

    public object Item { get; }
}

public class EntityAction
{
    public EntityAction(string name) => Name = name;

    public string Name { get; }
    public string Text { get; set; }
    public Action<EntityActionClickArgs> Action { get; set; }
}

public class EntityActionList
{
    public List<EntityAction> Actions { get; } = new();
}

/// <summary>One registry a circuit; each page's list is refilled when the page starts.</summary>
public class EntityActionDictionary : Dictionary<Type, EntityActionList>
{
    public EntityActionList Get<T>() => Get(typeof(T));

    public EntityActionList Get(Type type) => TryGetValue(type, out var list) ? list : this[type] = new EntityActionList();
}
