using System;

public interface IDependencyResolver
{
    /// <summary>
    /// 请求对象
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    object Resolve(Type type);

    object Resolve(Type type, string name);

    bool IsRegistered(Type type);
}
