namespace SharedVisualizationModule.ViewModel
{
    // Dispose releases the subscriptions and cancellation sources that each view model holds.

    public sealed partial class TreepieViewModel
    {
        public void Dispose()
        {
            // The flag makes a second call return early; without it Cancel would run on a source
            // already disposed, which throws ObjectDisposedException.
            if (_itsDisposedFlag)
            {
                return;
            }
            _itsDisposedFlag = true;
            foreach (var token in new[] { _itsClearAllDataToken, _itsNewApFoundToken, _itsPacketsUpdatedToken, _itsChangeAppModeToken,
                _itsChangePacketSourceModeToken, _itsAirTimeCalculatedToken, _itsSelectedFilterChangedToken, _itsResetTriggerToken,
                _itsWorkflowStatusToken, _itsGroupTypeChangedToken, _itsRequestChangeMainTreepieToken })
            {
                // Tokens of subscriptions never made are null and are skipped.
                token?.Dispose();
            }
            // Cancel comes before Dispose so that running work sees the cancellation; the other
            // order would make Cancel throw.
            _itsCancellationTokenSource?.Cancel();
            _itsCancellationTokenSource?.Dispose();
        }
    }

    public partial class TreepieSelectorViewModel
    {
        public void Dispose()
        {
            _itsSelectedFilterChangedToken?.Dispose();
            _itsNewApFoundToken?.Dispose();
            _itsChangePacketSourceModeToken?.Dispose();
            _itsPacketsUpdatedToken?.Dispose();
            _itsClearAllDataToken?.Dispose();
        }
    }

    public sealed partial class SlidieViewModel
    {
        public void Dispose()
        {
            _changeAppModeSubscriptionToken?.Dispose();
            _changeSlidieTabSubscriptionToken?.Dispose();
            _resetTriggerSubscriptionToken?.Dispose();
            _packetsUpdatedSubscriptionToken?.Dispose();
        }
    }

    public partial class ParentActiveSelectionViewModel
    {
        public void Dispose()
        {
            _dateChangedSub?.Dispose();
            _requestJSONChangedSub?.Dispose();
            _selectionTabUpdatedSub?.Dispose();
        }
    }

    public partial class AssociatedDataTableViewModel
    {
        public void Dispose()
        {
            _requestOpenSelectedAPActiveDetailsViewSub?.Dispose();
            _requestOpenSelectedClientActiveDetailsViewSub?.Dispose();
            _selectedNodeViewModelChangedSub?.Dispose();
            _selectionTabUpdatedSub?.Dispose();
            _filtersChangedSub?.Dispose();
            _groupTypeChangedSub?.Dispose();
            _clearAllDataSub?.Dispose();
            // Cancel is followed by Dispose here as well, for the same reason.
            _syncTokenSource?.Cancel();
            _syncTokenSource?.Dispose();
            _tcs?.Cancel();
            _tcs?.Dispose();
        }
    }
}
