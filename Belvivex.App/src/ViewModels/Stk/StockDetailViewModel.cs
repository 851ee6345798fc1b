using Belvivex.Core.Data.Models;

namespace Belvivex.App.ViewModels.Stk
{
    /// <summary>
    /// ردیف گرید سند انبار (رسید/حواله): کالا، واحد، مقدار ورودی یا خروجی، مقدار به واحد اصلی،
    /// بها و موجودی انبار پیش و پس از سند.
    /// </summary>
    public class StockDetailViewModel
    {
        public long SortIndex { get; set; }
        public long Id { get; set; }
        public long StockDocId { get; set; }
        public long? StockFlowTypeId { get; set; }

        public long ProductId { get; set; }
        public string ProductName { get; set; } = string.Empty;

        /// <summary>همان ProductId (ستون کالای گرید)</summary>
        public long StockProductId { get => ProductId; set => ProductId = value; }

        /// <summary>همان ProductName (ستون کالای گرید)</summary>
        public string StockProductName { get => ProductName; set => ProductName = value ?? string.Empty; }

        public long UnitId { get; set; }
        public string UnitName { get; set; } = string.Empty;

        /// <summary>همان UnitName (ستون واحد گرید)</summary>
        public string Unit { get => UnitName; set => UnitName = value ?? string.Empty; }

        public long MainUnitId { get; set; }
        public string MainUnit { get; set; } = string.Empty;

        public bool IsInput { get; set; }
        public bool IsOutput { get; set; }

        /// <summary>مقدار ردیف در ستون ورودی یا خروجی، بسته به جهت ردیف</summary>
        public decimal InputQuantity => IsOutput || StockFlowTypeId == 2 ? 0 : _qty;
        public decimal OutputQuantity => IsOutput || StockFlowTypeId == 2 ? _qty : 0;

        /// <summary>مقدار ردیف به واحد انتخابی؛ جهت آن (ورودی یا خروجی) از پرچم‌های ردیف خوانده می‌شود</summary>
        public decimal Qty
        {
            get => _qty;
            set => SetQuantityForFlowType(value);
        }
        private decimal _qty;

        public decimal ConversionRate { get; set; } = 1;

        /// <summary>مقدار به واحد اصلی</summary>
        public decimal MainQty
        {
            get => _mainQty ?? Qty * ConversionRate;
            set => _mainQty = value;
        }
        private decimal? _mainQty;

        public decimal UnitCost { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? MainUnitPrice { get; set; }

        /// <summary>جمع بهای ردیف</summary>
        public decimal NetTotalCost => Qty * (UnitPrice ?? UnitCost);

        public string Description { get; set; } = string.Empty;
        public StockDocDetails? OriginalStockDocDetail { get; set; }
        public List<StockUnitItem> AvailableUnits { get; set; } = new();

        /// <summary>تصویر دکمه انتخاب واحد در گرید</summary>
        public Image? P_Button_Icon { get; set; }

        /// <summary>موجودی کالا در انبار سند پیش از این ردیف</summary>
        public decimal CurrentInventory { get; private set; }

        /// <summary>موجودی پس از اعمال این ردیف: رسید اضافه و حواله کم می‌کند</summary>
        public decimal InventoryAfterTransaction => StockFlowTypeId == 2 || IsOutput
            ? CurrentInventory - OutputQuantity * ConversionRate
            : CurrentInventory + InputQuantity * ConversionRate;

        /// <summary>
        /// مقدار را می‌نشاند و جهت ردیف را از جهت سند (یا پرچم خروجی) می‌گیرد.
        /// </summary>
        public void SetQuantityForFlowType(decimal quantity)
        {
            _mainQty = null;
            _qty = quantity;
            if (StockFlowTypeId == 2 || (StockFlowTypeId == null && IsOutput))
            {
                IsOutput = true;
                IsInput = false;
            }
            else
            {
                IsInput = true;
                IsOutput = false;
            }
        }

        /// <summary>
        /// موجودی جاری کالا در انبار سند را ثبت می‌کند؛ موجودی پس از سند از روی آن حساب می‌شود.
        /// </summary>
        public void UpdateInventory(decimal currentInventory) => CurrentInventory = currentInventory;
    }
}
