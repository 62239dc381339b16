/*
 * Lifetime choices for registrations, plus hooks called when a component is activated and when it
 * is released.
 */
using System;

namespace PelriBex.Dependency
{
	public enum LifetimeScope
	{
        Dependency,

        Single,

        Thread
	}

	public interface IDependencySupport
	{
        void Initialize();

        void Release();
	}
}
