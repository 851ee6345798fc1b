/*
 * Holds one original invoice line and lets the user choose how much of it to return, then rebuilds
 * the returned line's amounts in the same steps as LineCalculator: a floored quantity-times-fee
 * amount, a discount prorated from the original discount, the net amount, floored VAT from the
 * original rate, and the total. InitializeFromOriginal copies the original figures and resets
 * every return figure to zero. After that, each change to ReturnAm runs Recalculate, which raises
 * a change notification for every derived amount. The Original properties are plain
 * auto-properties and are announced only from InitializeFromOriginal.
 */
using System;

using System.ComponentModel;

using Belvivex.Core.Data.Models;



namespace Belvivex.App.Modules.TaxModule.ViewModels;



public class ReturnDetailViewModel : INotifyPropertyChanged

{

    #region Properties



    public long OriginalDetailId { get; set; }

    public string? Sstid { get; set; }

    public string? Sstt { get; set; }

    public string? Mu { get; set; }

    public string? UnitName { get; set; }



    public double OriginalAm { get; set; }

    public double OriginalFee { get; set; }

    public double OriginalPrdis { get; set; }

    public double OriginalDis { get; set; }

    public double OriginalAdis { get; set; }

    public double OriginalVra { get; set; }

    public double OriginalVam { get; set; }

    public double OriginalTsstam { get; set; }



    public string? InvoiceDetailNote { get; set; }



    private double _returnAm;

    public double ReturnAm

    {

        get => _returnAm;

        set

        {

            // A change smaller than 0.0001 counts as no change, so setting an equal value raises
            // no notification and skips recalculation.
            if (Math.Abs(_returnAm - value) < 0.0001) return;



            _returnAm = value;

            OnPropertyChanged();

            // Recalculate may clamp the value just stored, so listeners can see the raw value
            // first and then a second ReturnAm notification carrying the clamped one.
            Recalculate();

        }

    }



    private double _returnPrdis;

    public double ReturnPrdis

    {

        get => _returnPrdis;

        private set

        {

            _returnPrdis = value;

            OnPropertyChanged();

        }

    }



    private double _returnDis;

    public double ReturnDis

    {

        get => _returnDis;

        private set

        {

            _returnDis = value;

            OnPropertyChanged();

        }

    }



    private double _returnAdis;

    public double ReturnAdis

    {

        get => _returnAdis;

        private set

        {

            _returnAdis = value;

            OnPropertyChanged();

        }

    }



    private double _returnVam;

    public double ReturnVam

    {

        get => _returnVam;

        private set

        {

            _returnVam = value;

            OnPropertyChanged();

        }

    }



    private double _returnTsstam;

    public double ReturnTsstam

    {

        get => _returnTsstam;

        private set

        {

            _returnTsstam = value;

            OnPropertyChanged();

        }

    }



    #endregion



    #region Calculation



    private void Recalculate()

    {

        // The clamp writes the backing field rather than the setter, so Recalculate is not
        // re-entered; with OriginalAm 5, a ReturnAm of 7 becomes 5.
        if (_returnAm < 0) { _returnAm = 0; OnPropertyChanged(nameof(ReturnAm)); }

        if (_returnAm > OriginalAm) { _returnAm = OriginalAm; OnPropertyChanged(nameof(ReturnAm)); }



        // The amount is floored to a whole unit; for example, 3 × 500.5 = 1501.5 becomes 1501.
        ReturnPrdis = Math.Floor(_returnAm * OriginalFee);



        // The discount is scaled by the returned share of the quantity. OriginalAm 4, OriginalDis
        // 1000 and ReturnAm 3 give floor(1000 × 0.75) = 750. The OriginalAm check avoids dividing
        // by zero.
        if (OriginalAm > 0 && OriginalDis > 0)

            ReturnDis = Math.Floor(OriginalDis * (_returnAm / OriginalAm));

        else

            ReturnDis = 0;



        ReturnAdis = ReturnPrdis - ReturnDis;

        // VAT is floored on the discounted amount; a ReturnAdis of 1250 at OriginalVra 9 gives
        // floor(112.5) = 112, so ReturnTsstam is 1362.
        ReturnVam = Math.Floor(ReturnAdis * (OriginalVra / 100));

        ReturnTsstam = ReturnAdis + ReturnVam;

    }



    #endregion



    #region Mapping



    public void InitializeFromOriginal(TaxInvoiceDetails d, string? unitName)

    {

        OriginalDetailId = d.Id;

        Sstid = d.Sstid;

        Sstt = d.Sstt;

        Mu = d.Mu;

        UnitName = unitName;



        OriginalAm = d.Am;

        OriginalFee = d.Fee;

        OriginalPrdis = d.Prdis;

        OriginalDis = d.Dis;

        OriginalAdis = d.Adis;

        OriginalVra = d.Vra;

        OriginalVam = d.Vam;

        OriginalTsstam = d.Tsstam;



        InvoiceDetailNote = d.InvoiceDetailNote;



        // مقدار پیش‌فرض

        _returnAm = 0;

        // Return figures go to the backing fields directly, so no Recalculate runs, and any
        // previously entered quantity is discarded; the notifications below refresh every bound
        // value.
        _returnPrdis = 0;

        _returnDis = 0;

        _returnAdis = 0;

        _returnVam = 0;

        _returnTsstam = 0;



        // Notify All

        OnPropertyChanged(nameof(Sstid));

        OnPropertyChanged(nameof(Sstt));

        OnPropertyChanged(nameof(Mu));

        OnPropertyChanged(nameof(UnitName));

        OnPropertyChanged(nameof(OriginalAm));

        OnPropertyChanged(nameof(OriginalFee));

        OnPropertyChanged(nameof(OriginalPrdis));

        OnPropertyChanged(nameof(OriginalDis));

        OnPropertyChanged(nameof(OriginalAdis));

        OnPropertyChanged(nameof(OriginalVra));

        OnPropertyChanged(nameof(OriginalVam));

        OnPropertyChanged(nameof(OriginalTsstam));

        OnPropertyChanged(nameof(ReturnAm));

        OnPropertyChanged(nameof(ReturnPrdis));

        OnPropertyChanged(nameof(ReturnDis));

        OnPropertyChanged(nameof(ReturnAdis));

        OnPropertyChanged(nameof(ReturnVam));

        OnPropertyChanged(nameof(ReturnTsstam));

    }



    #endregion



    #region INotifyPropertyChanged



    public event PropertyChangedEventHandler? PropertyChanged;



    /// <summary>
    /// CallerMemberName fills in the calling property's name, so setters can pass no argument;
    /// Recalculate names ReturnAm explicitly because it is not called from inside that property.
    /// </summary>
    protected void OnPropertyChanged(

        [System.Runtime.CompilerServices.CallerMemberName] string? name = null)

        => PropertyChanged?.Invoke(this,

               new PropertyChangedEventArgs(name));



    #endregion

}
