// Stand-in for HwndExtensions' HwndHostPresenter (not served): a FrameworkElement that shows one HwndHost as its
// only visual child and disposes it with itself. Only the members part 050 calls.
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace HwndExtensions.Host
{
    public class HwndHostPresenter : FrameworkElement, IDisposable
    {
        private HwndHost _hwndHost;

        /// <summary>The hosted window; setting it replaces (but does not dispose) the previous one.</summary>
        public HwndHost HwndHost
        {
            get { return _hwndHost; }
            set
            {
                if (_hwndHost == value) return;
                if (_hwndHost != null) { RemoveVisualChild(_hwndHost); RemoveLogicalChild(_hwndHost); }
                _hwndHost = value;
                if (_hwndHost != null) { AddLogicalChild(_hwndHost); AddVisualChild(_hwndHost); }
                InvalidateMeasure();
            }
        }

        protected override int VisualChildrenCount => _hwndHost == null ? 0 : 1;

        protected override Visual GetVisualChild(int index)
        {
            if (_hwndHost == null || index != 0) throw new ArgumentOutOfRangeException(nameof(index));
            return _hwndHost;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _hwndHost?.Measure(availableSize);
            return _hwndHost?.DesiredSize ?? new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _hwndHost?.Arrange(new Rect(finalSize));
            return finalSize;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) _hwndHost?.Dispose();
        }
    }
}
