/*
 * Holds one editable line of a preparation and recalculates its derived amounts whenever an input
 * changes. Am, Fee, Dis and Vra each ignore changes smaller than 0.0001. An accepted change
 * notifies and sends all four inputs to LineCalculator.Calculate, which writes Prdis, Dis, Adis,
 * Vam and Tsstam back through notifying private setters. Vop and Cop change only through SetVop,
 * SetCop, their Clear methods or InitializeFromExisting. InitializeFromExisting fills the fields
 * directly, so loaded values are shown as stored rather than recomputed.
 */
using Belvivex.App.Modules.TaxModule.Utilities;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Belvivex.App.Modules.TaxModule.ViewModels {

    public class PreparationDetailViewModel
         : INotifyPropertyChanged,
           ISettlementLine
    {
        public long Id { get; set; }
        public string Sstid { get; set; }
        public string Sstt { get; set; }
        public string Mu { get; set; }
        public string UnitName { get; set; }

        // Editable
        private double _am;
        private double _fee;
        private double _dis;
        private double _vra;
        public string InvoiceDetailNote { get; set; }
        /// <summary>Quantity as the view screen labels it (the same value as Am).</summary>
        public double Nu => Am;

        public double Am { get => _am;
            // Changes under 0.0001 are dropped, e.g. 5.0 to 5.00003, so rebinding the same value
            // does not recalculate.
            set { if (Math.Abs(_am - value) < 0.0001) return;
                _am = value; OnPropertyChanged();
                Recalculate();
            }
        }

        public double Fee { get => _fee;
            set { if (Math.Abs(_fee - value) < 0.0001) return;
                _fee = value; OnPropertyChanged();
                Recalculate();
            }
        }
        public double Dis {
            get => _dis;
            set {
                // Flooring goes toward negative infinity, so 2.9 becomes 2 and -0.1 becomes -1
                // before the tolerance check.
                var wholeValue = Math.Floor(value);
                if (Math.Abs(_dis - wholeValue) < 0.0001) return;
                _dis = wholeValue; OnPropertyChanged();
                Recalculate();
            }
        }
        /// <summary>
        /// Unlike the correction line, Vra here is an editable input, and a change to it
        /// recalculates the line like the other three.
        /// </summary>
        public double Vra { get => _vra;
            set { if (Math.Abs(_vra - value) < 0.0001) return;
                _vra = value; OnPropertyChanged();
            Recalculate(); } }

        // Calculated
        private double _prdis;
        private double _adis;
        private double _vam;
        private double _tsstam;
        private double _vop;
        private double _cop;

        /// <summary>
        /// No tolerance check here, so every assignment from Recalculate notifies even when the
        /// value is unchanged.
        /// </summary>
        public double Prdis { get => _prdis; private set { _prdis = value; OnPropertyChanged(); } }
        public double Adis { get => _adis; private set { _adis = value; OnPropertyChanged(); } }
        public double Vam { get => _vam; private set { _vam = value; OnPropertyChanged(); } }
        public double Tsstam { get => _tsstam; private set { _tsstam = value; OnPropertyChanged(); } }
        public double Vop { get => _vop; private set { _vop = value; OnPropertyChanged(); } }

        // Set manually for additions/corrections
        public double Cop { get => _cop; private set { _cop = value; OnPropertyChanged(); } }

        double ISettlementLine.Vam => Vam;
        double ISettlementLine.Adis => Adis;
        double ISettlementLine.Tsstam => Tsstam;
        double ISettlementLine.Vop => Vop;
        double ISettlementLine.Cop => Cop;

        /// <summary>
        /// Sets VOP to a manually entered value and raises PropertyChanged for it.
        /// </summary>
        public void SetVop(double value) {
            if (Math.Abs(_vop - value) < 0.0001) return;
            _vop = value;
            OnPropertyChanged(nameof(Vop));
        }

        /// <summary>
        /// Cop is not written by Recalculate, so apart from initialization this method and ClearCop
        /// are its only writers.
        /// </summary>
        public void SetCop(double value) {
            if (Math.Abs(_cop - value) < 0.0001) return;
            _cop = value;
            OnPropertyChanged(nameof(Cop));
        }

        public void ClearVop() => SetVop(0);
        public void ClearCop() => SetCop(0);

        /// <summary>
        /// Vra comes right after dis here, not after adis as in the correction line, so positional
        /// callers must follow this order. Dis is not floored on this path.
        /// </summary>
        public void InitializeFromExisting(
        double am, double fee, double dis,
        double vra, double prdis, double adis,
        double vam, double tsstam, double vop, double cop)
        {
                _am = am;
                _fee = fee;
                _dis = dis;
                _vra = vra;
                _prdis = prdis;
                _adis = adis;
                _vam = vam;
                _tsstam = tsstam;
                _vop = vop;
                _cop = cop;

                // Notify UI (without triggering recalculation)
                OnPropertyChanged(nameof(Am));
                OnPropertyChanged(nameof(Fee));
                OnPropertyChanged(nameof(Dis));
                OnPropertyChanged(nameof(Vra));
                OnPropertyChanged(nameof(Prdis));
                OnPropertyChanged(nameof(Adis));
                OnPropertyChanged(nameof(Vam));
                OnPropertyChanged(nameof(Tsstam));
                OnPropertyChanged(nameof(Vop));
                OnPropertyChanged(nameof(Cop));
        }

        /// <summary>
        /// Dis goes through its public setter, which floors it. If that differs from the current
        /// Dis by at least 0.0001, it notifies and recalculates again inside this call before Adis,
        /// Vam and Tsstam are assigned.
        /// </summary>
        private void Recalculate() {
            var amounts = LineCalculator.Calculate(
                    Am, Fee, Dis, Vra
                   );

            Prdis = amounts.Prdis;
            Dis = amounts.Dis;
            Adis = amounts.Adis;
            Vam = amounts.Vam;
            Tsstam = amounts.Tsstam;
        }

        public event
            PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A setter calling with no argument gets its own name through CallerMemberName, and the
        /// null-conditional call skips raising when nothing is subscribed.
        /// </summary>
        protected void OnPropertyChanged(
            [CallerMemberName] string name = null)
            => PropertyChanged?.Invoke(
                this,
                new PropertyChangedEventArgs(name));
    }
}
