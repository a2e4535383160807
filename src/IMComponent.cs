/*
 * Declares two component interfaces: one returns a base class Type, the other says whether the
 * object is a singleton.
 */
using System;

namespace BraraNex
{
    /// <summary>
    /// 方便打包时统一管理后编译顺序
    /// </summary>
    public interface IMComponent
    {
        Type GetMComponentBaseClassType();
    }

    internal interface ISingletonComponent
    {
        bool isSingletonObject { get; }
    }
}
