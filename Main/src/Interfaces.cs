/*
 * Contracts for screens that can cancel their own closing, take optional start-up data, or refresh
 * with an optional completion callback.
 */
using System;
using System.ComponentModel;

namespace MarketingPlatform.Client
{
    public interface IClosable
    {
        void Closing(CancelEventArgs e);
    }

    public interface IInitializable
    {
        void Initialize(object data = null);
    }

    public interface IRefreshable
    {
        void Refresh(Action completedCallback = null);
    }
}
