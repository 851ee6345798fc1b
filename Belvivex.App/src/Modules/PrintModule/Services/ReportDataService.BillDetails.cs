using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services
{
    /// <summary>
    /// سرویس دریافت داده‌های گزارشات با استفاده از دستورات خام SQL
    /// </summary>
    public partial class ReportDataService : IReportDataService
    {        /// <summary>
             /// دریافت اطلاعات یک صورت حساب و لیست ردیف‌های آن
             /// </summary>
        public async Task<ReportResult> GetBillDetailsAsync(long billId)
        {
            // Disposed when the method returns, so the measurement spans every query below,
            // including the per-product loops.
            using var performanceScope = App.Utilities.Services.AppPerformanceService.Measure("ReportDataService.GetBillDetailsAsync");
#pragma warning disable CS0618 // Type or member is obsolete
            // One context serves every query of this call.
            await using var context = _dbContextFactory.CreateDbContext();
#pragma warning restore CS0618 // Type or member is obsolete

            // دریافت هدر صورت حساب
            var bill = await context.Bills
                .AsNoTracking()
                .Where(b => b.Id == billId)
                .FirstOrDefaultAsync();

            // An unknown id returns a failure result before any detail query runs.
            if (bill == null)
                return ReportResult.Fail("صورت حساب یافت نشد");            // دریافت ردیف‌ها و محاسبه سودها و زیان با FIFO واقعی
            var details = new List<ReportBillDetailDto>();

            // دریافت ردیف‌ها با اطلاعات محصول
            var rows = await context.BillDetails
                .AsNoTracking()
                .Where(d => d.BillId == billId)
                .OrderBy(d => d.SerialNumber)
                .ToListAsync();

            // دریافت اطلاعات محصولات مرتبط
            var productIds = rows.Select(r => r.ProductId).Distinct().ToList();
            var products = await context.Products
                .AsNoTracking()
                .Where(p => productIds.Contains(p.Id))
                .ToDictionaryAsync(p => p.Id);

            // محاسبه موجودی قبل از تاریخ/زمان فاکتور برای تشخیص اولین فروش
            // فقط تاریخ را می‌خواهیم (بدون زمان) برای مقایسه درست
            var billDateOnly = bill.BillDate.Date;
            // Both dictionaries hold only products with a positive SalesCount in this bill.
            // Products that appear only with InsertCount are skipped by the stock, average and
            // COGS steps.
            var beforeDateStock = new Dictionary<long, decimal>();
            var totalSoldInBill = new Dictionary<long, decimal>();

            // محاسبه مجموع فروخته شده در این فاکتور برای هر کالا
            foreach (var row in rows)
            {
                if (row.SalesCount.HasValue && row.SalesCount.Value > 0)
                {
                    // Sums repeated rows of one product; rows selling 3 and 2 of the same product
                    // give 5.
                    if (!totalSoldInBill.ContainsKey(row.ProductId))
                        totalSoldInBill[row.ProductId] = 0;
                    totalSoldInBill[row.ProductId] += row.SalesCount.Value;
                }
            }            // محاسبه موجودی قبل از تاریخ فاکتور
            // One round trip per distinct sold product. A movement counts as earlier when its bill
            // date is before the bill's full date-time, or when its bill falls on the same
            // calendar date and the detail's CreatedDate is earlier. Purchases and sales returns
            // add, sales subtract, and other bill types are ignored.
            foreach (var productId in totalSoldInBill.Keys)
            {
                // موجودی اولیه = 0
                decimal stockBefore = 0;

                // برای بدست آوردن تاریخ و زمان دقیق فاکتور
                var billDateTime = bill.BillDate;
                  // محاسبه موجودی واقعی قبل از این فاکتور - بررسی تمام فاکتورهای قبلی
                  var beforeBillStock = await context.Database
                    .SqlQuery<decimal?>($@"
                        WITH StockMovements AS (
                            -- خریدها
                            SELECT 
                                bd.CreatedDate as MovementDate,
                                SUM(bd.InsertCount) as Quantity
                            FROM BillDetails bd
                            JOIN Bills b ON bd.BillId = b.Id
                            WHERE bd.ProductId = {productId} 
                                AND b.BillType = 1
                                AND (b.BillDate < {billDateTime} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTime}) AND bd.CreatedDate < {billDateTime})
                            GROUP BY bd.CreatedDate
                            
                            UNION ALL
                            
                            -- فروش‌ها
                            SELECT 
                                bd.CreatedDate as MovementDate,
                                -SUM(bd.SalesCount) as Quantity
                            FROM BillDetails bd
                            JOIN Bills b ON bd.BillId = b.Id
                            WHERE bd.ProductId = {productId} 
                                AND b.BillType = 2
                                AND (b.BillDate < {billDateTime} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTime}) AND bd.CreatedDate < {billDateTime})
                            GROUP BY bd.CreatedDate
                            
                            UNION ALL
                            
                            -- برگشت از فروش
                            SELECT 
                                bd.CreatedDate as MovementDate,
                                SUM(bd.InsertCount) as Quantity
                            FROM BillDetails bd
                            JOIN Bills b ON bd.BillId = b.Id
                            WHERE bd.ProductId = {productId} 
                                AND b.BillType = 9
                                AND (b.BillDate < {billDateTime} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTime}) AND bd.CreatedDate < {billDateTime})
                            GROUP BY bd.CreatedDate
                        )
                        SELECT ISNULL(SUM(Quantity), 0)
                        FROM StockMovements")
                        .FirstOrDefaultAsync();

                // ISNULL already turns an empty movement set into 0. stockBefore can end up
                // negative when more was sold than bought or returned.
                if (beforeBillStock.HasValue)
                    stockBefore = beforeBillStock.Value;

                // Stored even when zero or negative; only positive values add to the opening
                // inventory value later.
                beforeDateStock[productId] = stockBefore;
            }
            
            // Printed serials run 1, 2, 3… in SerialNumber order, regardless of gaps in the stored
            // values.
            long serial = 0;

            // Holds the Id of the previous row of this bill, not a serial number.
            long? previousBuyPriceSerial = null;

            // ذخیره قیمت خرید میانگین برای هر کالا (market average)
            // این همان منطقی است که در ProfitLossService استفاده می‌شود
            var productAverageBuyPrice = new Dictionary<long, decimal>();
            // محاسبه میانگین ارزش گزاری بازار تا تاریخ فروش با تاریخ و زمان دقیق
            var billDateTimeForAverage = bill.BillDate; // تاریخ و زمان کامل فاکتور
                
            // اگر مقادیر average در دیکشنری نیستند، از دیکشنری موقت استفاده کنیم
            var averageBuyPrices = new Dictionary<long, decimal>();
            // This average is kept apart from productAverageBuyPrice and is used only where that
            // one is missing or not positive. Only movement groups with positive quantity enter
            // it. Sale groups are negative and drop out, while sales-return groups stay in with a
            // zero price. With no purchase before the cut-off it is 0.
            foreach (var productId in totalSoldInBill.Keys)
            {
                // محاسبه میانگین قیمت خرید واقعی (برای فاکتور، نه گزارش)
                decimal averagePrice = 0;
                var billDateTime = bill.BillDate;
                        
                // محاسبه اصلاح شده برای ارزش‌گذاری بازار
                // فقط از فاکتورهای خرید که قبل از تاریخ فاکتور هستند
                var avgResult = await context.Database
                    .SqlQuery<decimal?>($@"
                        WITH StockMovements AS (
                            -- خریدها
                            SELECT 
                                bd.CreatedDate as MovementDate,
                                SUM(bd.InsertCount) AS Quantity,
                                ((SUM((bd.PayAmount * bd.InsertCount / NULLIF(bd.Tradent, 0)) / NULLIF(bd.InsertCount, 0)) / NULLIF(SUM(bd.InsertCount), 0))) * SUM(bd.InsertCount) AS TotalPrice
                            FROM BillDetails bd
                            JOIN Bills b ON bd.BillId = b.Id
                            WHERE bd.ProductId = {productId} 
                                AND b.BillType = 1
                                AND (b.BillDate < {billDateTime} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTime}) AND bd.CreatedDate < {billDateTime})
                            GROUP BY bd.CreatedDate
                            
                            UNION ALL
                            
                            -- فروش‌ها
                            SELECT 
                                bd.CreatedDate as MovementDate,
                                -SUM(bd.SalesCount) AS Quantity,
                                0 AS TotalPrice -- فروش قیمت تاثیر ندارد
                            FROM BillDetails bd
                            JOIN Bills b ON bd.BillId = b.Id
                            WHERE bd.ProductId = {productId} 
                                AND b.BillType = 2
                                AND (b.BillDate < {billDateTime} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTime}) AND bd.CreatedDate < {billDateTime})
                            GROUP BY bd.CreatedDate
                            
                            UNION ALL
                            
                            -- برگشت از فروش
                            SELECT 
                                bd.CreatedDate as MovementDate,
                                SUM(bd.InsertCount) AS Quantity,
                                0 AS TotalPrice -- برگشت قیمت تاثیر ندارد
                            FROM BillDetails bd
                            JOIN Bills b ON bd.BillId = b.Id
                            WHERE bd.ProductId = {productId} 
                                AND b.BillType = 9
                                AND (b.BillDate < {billDateTime} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTime}) AND bd.CreatedDate < {billDateTime})
                            GROUP BY bd.CreatedDate
                        )
                        SELECT 
                        CASE 
                            WHEN SUM(Quantity) > 0 THEN ROUND(SUM(TotalPrice) / NULLIF(SUM(Quantity), 0), 2) 
                            ELSE 0 
                        END AS AveragePrice
                        FROM StockMovements
                        WHERE Quantity > 0 -- فقط خریدهای مثبت در محاسبه قیمت شرکت می‌کنند"
                    )
                    .FirstOrDefaultAsync();

                // A null result becomes 0, which the later `> 0` checks treat as no price.
                averagePrice = avgResult ?? 0;
                averageBuyPrices[productId] = averagePrice;
            }

            // محاسبه میانگین قیمت خرید برای هر کالا - مانند FIXICalculator.RecalculateProduct
            // این مقادیر برای استفاده در محاسبه سود/زیان استفاده می‌شوند
            var buyPriceCache = new Dictionary<long, decimal>();
            // Unlike the SQL cut-off, this filter compares BillDate with the date only, so
            // purchases dated on the bill's own day are included whatever their time. Only
            // purchase rows for products sold in this bill are loaded, ordered by date, bill
            // number and serial.
            var buys = await context.Bills
                .AsNoTracking()
                .Where(b => b.BillDate <= billDateOnly && b.BillType == (int)BillTypeEnum.BUY)
                .Join(context.BillDetails.AsNoTracking(),
                    bill => bill.Id,
                    detail => detail.BillId,
                    (bill, detail) => new { bill, detail })
                .Where(x => totalSoldInBill.Keys.Contains(x.detail.ProductId))
                .OrderBy(x => x.bill.BillDate)
                .ThenBy(x => x.bill.BillNumber)
                .ThenBy(x => x.detail.SerialNumber)
                .ToListAsync();

            // محاسبه قیمت خرید برای هر ردیف خرید
            foreach (var rowPair in buys.GroupBy(b => b.detail.BillId))
            {
                // محاسبه مجموع مبلغ فاکتور و تعداد کل
                var totalFactorAmount = rowPair.Sum(r => r.detail.PayAmount ?? 0);
                // Both totals cover only the rows of this purchase bill whose products are sold in
                // the current bill. The cost share therefore depends on which products the current
                // bill sells.
                var totalFactorCount = rowPair.Sum(r => r.detail.Tradent ?? 0);

                foreach (var pair in rowPair)
                {
                    var productId = pair.detail.ProductId;
                    
                    // محاسبه قیمت خرید برای هر ردیف با استفاده از فرمول FIFO
                    if (pair.detail.InsertCount.HasValue)
                    {
                        // محاسبه قیمت خرید واقعی برای این ردیف
                        decimal priceForThisItem = 0;
                        
                        // اگر همه اقلام خریده شده است، مستقیماً از فرمول تخصیص استفاده کن
                        if (pair.detail.Tradent == pair.detail.InsertCount)
                        {
                            // A row whose whole InsertCount is covered by Tradent takes PayAmount
                            // / InsertCount directly, e.g. 1000 / 4 = 250.
                            priceForThisItem = (pair.detail.PayAmount ?? 0) / (pair.detail.InsertCount ?? 1);
                        }
                        // در غیر این صورت، تخصیص هزینه مالیات و هزینه‌های دیگر را در نظر بگیر
                        else if (totalFactorCount > 0 && totalFactorAmount > 0)
                        {
                            // محاسبه سهم مبلغ این ردیف از کل فاکتور
                            var itemPayAmount = pair.detail.PayAmount ?? 0;
                            var itemCount = pair.detail.InsertCount ?? 0;
                            
                            // تخصیص مالیات و هزینه‌ها به نسبت تعداد
                            var taxAndFees = (totalFactorCount - (pair.detail.Tradent ?? 0));
                            if (taxAndFees > 0)
                            {
                                // Worked example: if the rows of this purchase bill total Tradent
                                // 10, and this row has Tradent 4, PayAmount 800 and InsertCount 5,
                                // then taxAndFees is 6 and additionalCost is 6 × 800 / 4 = 1200.
                                // The unit price becomes (800 + 1200) / 5 = 400. A null Tradent
                                // divides by 1.
                                var additionalCost = taxAndFees * itemPayAmount / (pair.detail.Tradent ?? 1);
                                itemPayAmount += additionalCost;
                            }
                            
                            // قیمت واحد = مبلغ تعدیل شده / تعداد
                            priceForThisItem = itemPayAmount / (itemCount > 0 ? itemCount : 1);
                        }
                        
                        // ذخیره قیمت برای این ردیف
                        if (!buyPriceCache.ContainsKey(pair.detail.Id))
                        {
                            // Keyed by the purchase detail Id and rounded to 2 decimals. The first
                            // price stored for an Id is kept, and 0 is stored too when neither
                            // branch set a price.
                            buyPriceCache[pair.detail.Id] = Math.Round(priceForThisItem, 2);
                        }
                    }
                }
            }
            
            // استخراج قیمت‌های متوسط در دیکشنری
            var productIdList = string.Join(",", totalSoldInBill.Keys);
            // One query covers every sold product. The ids travel as a single comma-joined
            // parameter, and STRING_SPLIT turns them back into rows, which needs SQL Server
            // compatibility level 130 or higher. Unlike the per-product queries above, movements
            // are not grouped by CreatedDate. When net stock is positive, the average is total
            // purchase PayAmount over net quantity. For example, buys of 10 for 1000 and 10 for
            // 1200 with 15 sold give 2200 / 5 = 440. Otherwise it takes the unit price of the
            // purchase with the latest CreatedDate. Products with no movements before the cut-off
            // get no row.
            var averageBuyPriceCache = await context.Database.SqlQuery<ProductAveragePriceRow>($@"
                WITH StockMovements AS (
                    -- مرحله 1: جمع‌آوری تمام حرکات موجودی کالاهای تحت بررسی
                    -- خرید 
                    SELECT 
                        bd.CreatedDate as MovementDate,       
                        bd.ProductId,
                        bd.InsertCount as Quantity,
                        bd.PayAmount as TotalPrice,
                        1 as MovementType  -- خرید
                    FROM BillDetails bd
                    JOIN Bills b ON bd.BillId = b.Id
                    WHERE bd.ProductId IN (SELECT CAST(value AS bigint) FROM STRING_SPLIT({productIdList}, ','))
                        AND b.BillType = 1
                        AND (b.BillDate < {billDateTimeForAverage} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTimeForAverage}) AND bd.CreatedDate < {billDateTimeForAverage})
                    
                    UNION ALL
                    
                    -- فروش (کاهش موجودی)
                    SELECT 
                        bd.CreatedDate as MovementDate,       
                        bd.ProductId,
                        -bd.SalesCount as Quantity,
                        0 as TotalPrice,  -- فروش قیمت تاثیر ندارد
                        2 as MovementType  -- فروش
                    FROM BillDetails bd
                    JOIN Bills b ON bd.BillId = b.Id
                    WHERE bd.ProductId IN (SELECT CAST(value AS bigint) FROM STRING_SPLIT({productIdList}, ','))
                        AND b.BillType = 2
                        AND (b.BillDate < {billDateTimeForAverage} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTimeForAverage}) AND bd.CreatedDate < {billDateTimeForAverage})
                    
                    UNION ALL
                    
                    -- برگشت از فروش (افزایش موجودی)
                    SELECT 
                        bd.CreatedDate as MovementDate,       
                        bd.ProductId,
                        bd.InsertCount as Quantity,
                        0 as TotalPrice,  -- برگشت از فروش قیمت تاثیر ندارد
                        9 as MovementType  -- برگشت از فروش
                    FROM BillDetails bd
                    JOIN Bills b ON bd.BillId = b.Id
                    WHERE bd.ProductId IN (SELECT CAST(value AS bigint) FROM STRING_SPLIT({productIdList}, ','))
                        AND b.BillType = 9
                        AND (b.BillDate < {billDateTimeForAverage} OR 
                                     b.BillDate = CONVERT(DATE, {billDateTimeForAverage}) AND bd.CreatedDate < {billDateTimeForAverage})
                )
                -- مرحله 3: محاسبه قیمت میانگین بر اساس موجودی فعلی
                SELECT 
                    s.ProductId,
                    CASE 
                        WHEN SUM(s.Quantity) > 0 THEN ROUND(SUM(s.TotalPrice) / NULLIF(SUM(s.Quantity), 0), 2)
                        ELSE 
                            -- اگر موجودی صفر یا منفی بود، آخرین قیمت خریدهای مثبت را بررسی می‌کنیم
                            (SELECT TOP 1 
                                CASE 
                                    WHEN Quantity > 0 THEN ROUND(TotalPrice / NULLIF(Quantity, 0), 2)
                                    ELSE 0
                                END
                             FROM StockMovements
                             WHERE ProductId = s.ProductId AND MovementType = 1
                             ORDER BY MovementDate DESC)
                    END AS AveragePrice
                FROM StockMovements s
                GROUP BY ProductId
            ")
            .ToListAsync();
            
            // تکمیل database cache با مقادیر محاسبه شده
            foreach (var item in averageBuyPriceCache)
            {
                // A null average becomes 0, for example when no purchase precedes the cut-off.
                // Later `> 0` checks treat 0 as missing.
                productAverageBuyPrice[item.ProductId] = item.AveragePrice ?? 0;
            }
                
            // محاسبه COGS کل برای این فاکتور با استفاده از FIFO
            decimal totalCOGS = 0m;
            // Each product is valued once, using its total sold quantity across all rows of this
            // bill, so repeated rows for one product are not counted twice.
            var processedProducts = new HashSet<long>();

            foreach (var sale in rows.Where(r => r.SalesCount.HasValue && r.SalesCount.Value > 0))
            {
                if (processedProducts.Contains(sale.ProductId)) continue;

                // محاسبه موجودی قبل از فاکتور - شامل تمام حرکات تاریخی
                var billDateTime = bill.BillDate;
                // محاسبه موجودی قبل با مجموع ساده خرید، فروش و برگشت از فروش
                var stockBefore = await context.Database
                .SqlQuery<decimal?>($@"
                    WITH MovementsBeforeBill AS (
                        -- حرکات قبل از فاکتور فعلی
                        SELECT 
                            bd.CreatedDate as MovementDate,
                            SUM(
                                CASE
                                    WHEN b.BillType = 1 THEN bd.InsertCount        -- خرید
                                    WHEN b.BillType = 2 THEN -bd.SalesCount        -- فروش
                                    WHEN b.BillType = 9 THEN bd.InsertCount        -- برگشت از فروش
                                    ELSE 0
                                END
                            ) as Quantity
                        FROM BillDetails bd
                        JOIN Bills b ON bd.BillId = b.Id
                        WHERE bd.ProductId = {sale.ProductId}
                            AND (b.BillDate < {billDateTime} OR 
                            b.BillDate = CONVERT(DATE, {billDateTime}) AND bd.CreatedDate < {billDateTime})
                        GROUP BY bd.CreatedDate
                    )
                    SELECT ISNULL(SUM(Quantity), 0)
                    FROM MovementsBeforeBill
                ")
                .FirstOrDefaultAsync();

                // Only units covered by stock held before the bill are valued. With 3 in stock and
                // 5 sold, COGS is 3 × the unit price. Zero or negative stock leaves COGS at 0 for
                // this product.
                decimal cogsForProduct = 0m;

                // محاسبه بر اساس موجودی واقعی قبل از فاکتور
                if (stockBefore.HasValue && stockBefore.Value > 0)
                {
                    var soldQty = totalSoldInBill.GetValueOrDefault(sale.ProductId, 0);

                    // محاسبه موجودی مثبت شده (اطمینان از منفی نبودن)
                    var positiveStock = Math.Max(0, stockBefore.Value);

                    // محاسبه تعداد قابل ارزش‌گذاری
                    var quantityToValue = Math.Min(positiveStock, soldQty);

                    if (quantityToValue > 0)
                    {
                        // استفاده از قیمت از cache بازار
                        decimal unitPrice = 0;

                        // اول از cache بازار استفاده می‌کنیم - این همان منطقی است که ProfitLossService استفاده می‌کند
                        if (productAverageBuyPrice.TryGetValue(Convert.ToInt64(sale.ProductId), out decimal marketPrice) && marketPrice > 0)
                        {
                            // The market average wins when positive, then the per-product average.
                            // If neither is positive, the unit price stays 0 and this product adds
                            // nothing to COGS.
                            unitPrice = marketPrice;
                        }
                        else
                        {
                            // اگر وجود نداشت از دیکشنری موقت استفاده می‌کنیم
                            if (averageBuyPrices.TryGetValue(sale.ProductId, out decimal calculatedPrice) && calculatedPrice > 0)
                            {
                                unitPrice = calculatedPrice;
                            }
                        }

                        // محاسبه COGS (ارزش اقلام فروخته شده بر اساس قیمت تمام شده)
                        cogsForProduct = quantityToValue * unitPrice;

                        // افزودن به جمع کل
                        totalCOGS += cogsForProduct;
                    }
                }

                processedProducts.Add(sale.ProductId);
            }

            foreach (var row in rows)
            {
                serial++;
                // A missing product yields null, so the line falls back to the placeholder name
                // and an empty code.
                var product = products.GetValueOrDefault(row.ProductId);
                // Rows without SalesCount count as 0 sold.
                var soldHere = (row.SalesCount ?? 0m);

                // محاسبه قیمت خرید واقعی (FIFO واقعی)
                decimal buyPrice = 0m;
                decimal bid = 0m;
                
                // استفاده از همان منطق QueryFIXI2 برای محاسبه قیمت خرید با توجه به تخصیص هزینه‌ها

                if (row.PayAmount.HasValue && row.Tradent.HasValue && row.Tradent.Value > 0)
                {
                    // محاسبه میانگین موزون بر اساس تعداد تخصیص داده شده به هر ردیف
                    // استفاده از همان فرمول FilterUsedManager برای حفظ اصالت محاسبات FIFO
                    buyPrice = row.PayAmount.Value / row.Tradent.Value;
                    
                    // برای این ردیف، اگر کل تعدادش از فاکتور خرید است، بهای خرید را با قیمت خرید برابر می در نظر می‌گیریم
                    if (row.Tradent.Value == row.InsertCount)
                    {
                        bid = buyPrice;
                    }
                    // اگر بخشی از فاکتور استفاده شده باشد، باید به نسبت تخصیص داده شده عمل کرد
                    else
                    {
                        // استفاده از قیمت از لیست موجودی کنونی
                        bid = buyPrice;
                    }                }
                // تعیین قیمت خرید بر اساس الگوریتم تخصیص مستقیم و FIFO
                // اولویت با تخصیص مستقیم است
                if (buyPriceCache.TryGetValue(row.Id, out var assignedPrice) && assignedPrice > 0)
                {
                    // An assigned price exists only when this row is itself a purchase row dated
                    // on or before the bill date, since buyPriceCache is keyed by purchase detail
                    // Id.
                    bid = assignedPrice;
                }
                // بعد از آن FIFO واقعی
                else if (previousBuyPriceSerial.HasValue && buyPriceCache.TryGetValue(previousBuyPriceSerial.Value, out var prevBuy))
                {
                    // Otherwise the price cached for the previous row of this bill is reused. For
                    // the first row previousBuyPriceSerial is null, so this branch is skipped.
                    bid = prevBuy;
                }
                // در نهایت، اگر هیچکدام نبود، از فرمول محاسباتی استفاده کن
                else if (buyPrice == 0m && row.PayAmount.HasValue && row.InsertCount.HasValue && row.Tradent.HasValue && row.Tradent.Value > 0)
                {
                    // استفاده از همان فرمول QueryFIXI2 برای سازگاری کامل
                    bid = Math.Round((row.PayAmount.Value) / row.Tradent.Value, 2);
                }

                // نکته مهم: Tradent بیانگر مقداری است که برای پوشش مصرف استفاده شده است
                // و نه تعداد کل ردیف خرید. تعداد خرید متناظر همان InsertCount است.
                if (row.PayAmount.HasValue && row.InsertCount.HasValue && row.InsertCount.Value > 0)
                {
                    // محاسبه قیمت خرید بر مبنای تعداد خرید واقعی ردیف (InsertCount)
                    buyPrice = Math.Round(row.PayAmount.Value / row.InsertCount.Value, 2);
                }
                
                // اگر هنوز قیمت خرید صفر است و بازه برگشت موجود می‌باشد از آن استفاده کن
                if (buyPrice == 0m)
                {
                    // If neither PayAmount / InsertCount nor PayAmount / Tradent produced a
                    // non-zero price, the displayed price falls back to bid.
                    buyPrice = bid;
                }


                // ******* محاسبه سود و زیان بر اساس منطق قبلی با فیکس مشکل قیمت خرید *******
                // تعیین قیمت خرید صحیح استفاده شده برای COGS
                decimal buyPriceUsed = 0m;
                // Rows without a positive SalesCount keep buyPriceUsed at 0.
                if (soldHere > 0)
                {
                    // 0) ابتدا بررسی می‌کنیم آیا قیمت مشخصی برای این ردیف در cache وجود دارد
                    if (buyPriceCache.TryGetValue(row.Id, out var assignedPrice2))
                    {
                        // اولویت استفاده از قیمت محاسبه شده تخصیص مستقیم
                        buyPriceUsed = assignedPrice2;
                    }
                    // 1) استفاده از قیمت خرید همان ردیف (FIFO واقعی دقیق)
                    else if (previousBuyPriceSerial.HasValue && buyPriceCache.TryGetValue(previousBuyPriceSerial.Value, out var prevBuy))
                    {
                        buyPriceUsed = prevBuy;
                    }
                    // اگر بلافاصله قبلی در کش ثبت نبود ولی قیمت همان ردیف را داریم
                    else if (buyPriceCache.TryGetValue(row.Id, out var bId))
                    {
                        buyPriceUsed = bId;
                    }
                    // 2) استفاده از میانگین بازار (همان منطقی که در ProfitLossService استفاده می‌شود)
                    else if (productAverageBuyPrice.TryGetValue(row.ProductId, out var marketAvgPrice) && marketAvgPrice > 0)
                    {
                        buyPriceUsed = marketAvgPrice;
                    }
                    // 3) اگر میانگین محاسبه شده نبود، از میانگین موقت استفاده می‌کنیم
                    else if (averageBuyPrices.TryGetValue(row.ProductId, out var calculatedAvgPrice) && calculatedAvgPrice > 0)
                    {
                        buyPriceUsed = calculatedAvgPrice;
                    } 
                }

                // از قیمت خرید واقعی استفاده می‌کنیم. اگر قیمت خرید معتبر نبود،
                // از FIFO یا بهای خرید جاری استفاده می‌کنیم. هرگز قیمت خرید واقعی
                // را با قیمت فروش جایگزین نمی‌کنیم.
                decimal finalBuyPrice = 0;

                // اگر قیمت واقعی خرید موجود است، همیشه از آن استفاده شود
                if (buyPrice > 0)
                {
                    // Order of preference: the row's own price, then buyPriceUsed, then bid, then
                    // the market average. finalBuyPrice only affects profit when bid is 0.
                    finalBuyPrice = buyPrice;
                }
                // اگر قیمت خرید واقعی صفر است، از FIFO استفاده می‌کنیم
                else if (buyPriceUsed > 0)
                {
                    finalBuyPrice = buyPriceUsed;
                }
                // اگر همچنان قیمت خرید صفر است، از قیمت خرید جاری استفاده می‌کنیم
                else if (bid > 0)
                {
                    finalBuyPrice = bid;
                }
                // در نهایت از قیمت خرید میانگین بازار استفاده می‌کنیم (اگر وجود داشته باشد)
                else if (productAverageBuyPrice.TryGetValue(row.ProductId, out var fallbackPrice) && fallbackPrice > 0)
                {
                    finalBuyPrice = fallbackPrice;
                }

                // برای نمایش در گزارش از قیمت خرید واقعی استفاده می‌کنیم یا محاسباتی جدید می‌کنیم
                decimal displayBuyPrice = buyPrice; // استفاده از buyPrice واقعی که از دیتابیس محاسبه شده
                

                decimal profitRow = 0;
                // Profit is computed only for SELL and PreFactor rows with a positive SalesCount,
                // using the row's own BillType. Every other row reports 0.
                if ((row.BillType == (int)BillTypeEnum.SELL || row.BillType == (int)BillTypeEnum.PreFactor) && row.SalesCount.HasValue && row.SalesCount.Value > 0)
                {
                    var stRBid = 0m;

                    // A row without PayAmount gets zero profit rather than a negative one.
                    if (row.PayAmount == null)
                    {
                        // قیمت خرید معتبر نیست، محاسبه سود و زیان با قیمت فروش
                        profitRow = 0;
                    }
                    else
                    {
                        // bid wins over finalBuyPrice whenever it is non-zero. Example: PayAmount
                        // 1200, SalesCount 3 and bid 250 give 1200 - 750 = 450. A negative cost
                        // term is clamped to 0, so profit never exceeds PayAmount.
                        stRBid = bid != 0 ? bid : finalBuyPrice;
                        profitRow = row.PayAmount.Value - ((row.SalesCount.Value * stRBid) < 0 ? 0 : (row.SalesCount.Value * stRBid));
                    }
                }

                // BuyPrice shows buyPrice rather than finalBuyPrice, so it can be 0 even when
                // profit used a fallback price.
                details.Add(new ReportBillDetailDto
                {
                    Id = row.Id,
                    ProductName = product?.Name ?? "نامشخص",
                    ProductCode = product?.Code ?? "",
                    InsertCount = row.InsertCount,
                    SalesCount = row.SalesCount,
                    RialPrice = row.RialPrice,
                    RialVat = row.RialVat,
                    Discount = row.Discount,
                    PayAmount = row.PayAmount, // همیشه از دیتابیس واقعی کشیده شود
                    IsGift = row.IsGift,
                    SerialNumber = serial,
                    BuyPrice = displayBuyPrice,
                    ProfitRow = profitRow,
                    ProductCount = product?.ProductCount,
                    BillWageCountId = bill.BillWageCountId,
                    BillWageCountName = bill.BillWageCount?.Type
                });

                // Set after the row is added, so the next row's fallbacks see this row's Id.
                previousBuyPriceSerial = row.Id;
            }

            // محاسبه مجموع سود: مبلغ ردیف‌های فروش منهای COGS (ارزش اقلام فروخته شده بر اساس قیمت تمام شده)
            decimal totalProfit = rows.Where(r => r.SalesCount.HasValue && r.SalesCount.Value > 0).Sum(r => r.PayAmount ?? 0) - totalCOGS;

            // فرمول محاسبه سود خالص محاسباتی: P = X - (X+Y) + V
            // V همان سود محاسبه شده (فروش منهای COGS) است

            // محاسبه X: مجموع ارزش موجودی آغاز دوره
            var beginInventoryValue = 0.0m;
            // X counts only positive opening stock, valued at the market average. Products without
            // an average add 0.
            foreach (var productId in totalSoldInBill.Keys)
            {
                var avgPrice = productAverageBuyPrice.GetValueOrDefault(productId, 0);
                var stockBeforeValue = beforeDateStock.GetValueOrDefault(productId, 0);
                if (stockBeforeValue > 0) // فقط موجودی‌های مثبت
                {
                    beginInventoryValue += stockBeforeValue * avgPrice;
                }
            }

            // محاسبه Y: مجموع خریدهای در این فاکتور (اگر فاکتور نوع خرید باشد)
            var byingPrice = 0.0m;
            // With P = X - (X+Y) + V, X cancels out and P equals V - Y. For a sales bill Y stays
            // 0, so NetProfit and TotalPrice equal totalProfit. For example, V = 5000 gives P = 5000
            // whatever the opening stock value is.
            if (bill.BillType == (int)BillTypeEnum.BUY)
            {
                // محاسبه همان مبلغ خرید فاکتور فعلی
                byingPrice = rows.Sum(r => r.PayAmount ?? 0);
            }

            // محاسبه P: سود خالص محاسباتی
            // P = X - (X+Y) + V
            var calculatedNetProfit = Convert.ToDecimal(beginInventoryValue) - (Convert.ToDecimal(byingPrice) + Convert.ToDecimal(beginInventoryValue)) + totalProfit;

            // توجه: قیمت کل در BillHeader نباید تغییر بکند بلکه در ReportBillDto.TotalPrice باید بروز رسانی شود
            // NetProfit همان سود خالص محاسباتی است که از محاسبه بالا به دست می‌آید
            context.Dispose();
            // TotalPrice and NetProfit both carry calculatedNetProfit, while Profit carries
            // totalProfit. The bill's stored amounts are copied unchanged, and BeforeDateRemain and
            // CurrentBuyPrice expose X and Y.
            var bll = new ReportBillDto
            {
                Id = bill.Id,
                BillNumber = bill.BillNumber,
                BillDate = bill.BillDate,
                BillTypeName = MapBillType(bill.BillType),
                BillType = bill.BillType,
                CustomerName = bill.CustomerName,
                CustomerNationalId = bill.CustomerNationalId,
                CustomerPostalCode = bill.CustomerPostalCode,
                CustomerPhone = bill.CustomerPhone,
                CustomerMobile = bill.CustomerMobile,
                CustomerAddress = bill.CustomerAddress,
                CreatedByUserName = bill.CreatedByUserName,

                SaleType = bill.SaleType,
                PayType = bill.PayType,
                ExpireDays = bill.ExpireDays,
                SaleExpireDate = bill.SaleExpireDate,

                // مبالغ
                TotalPrice = calculatedNetProfit,
                PayablePrice = bill.PayablePrice,
                TotalVat = bill.TotalVat,
                TotalDiscount = bill.TotalDiscount,
                PaidPrice = bill.PaidPrice,

                // محاسبات ادامه دوره
                BeforeDateRemain = beginInventoryValue,
                CurrentBuyPrice = byingPrice,

                DiscountFactor = bill.DiscountFactor,
                Tax = bill.Tax,

                // سودها - استفاده از سود خالص محاسباتی (P)
                Profit = totalProfit,              // سود ناخالص (فروش منهای COGS)
                ProfitPercent = bill.ProfitPercent, // درصد سود
                NetProfit = calculatedNetProfit,    // سود خالص محاسباتی که فرمول آن P = X - (X+Y) + V است

                BillDetails = details
            };
            return ReportResult.Ok(bll);
        }

        /// <summary>
        /// دریافت اطلاعات شرکت و در صورت وجود، اطلاعات شعبه
        /// </summary>
        public async Task<CompanyInfoDto> GetCompanyInfoAsync(long? companyId, long? branchId)
        {
            // A null or non-positive id returns an empty DTO without opening a context.
            if (!companyId.HasValue || companyId.Value <= 0)
                return new CompanyInfoDto();

            using var context = _dbContextFactory.CreateDbContext();

            // دریافت اطلاعات شرکت
            var company = await context.Companies
                .AsNoTracking()
                .Where(c => c.Id == companyId.Value)
                .Select(c => new CompanyInfoDto
                {
                    Code = c.Code ?? "",
                    Name = c.Name ?? "",
                    NationalId = c.NationalId ?? "",
                    EconomicCode = c.EconomicCode ?? "",
                    PostalCode = c.PostalCode ?? "",
                    Address = c.Address ?? "",
                    Phone = "" + MobileNumberFormatter.Format(c.Phone) ?? "",
                    Mobile = "" + MobileNumberFormatter.Format(c.Mobile) ?? "",
                    FullAddress = c.Address ?? "",
                    ContactInfo = "" + string.Format("", MobileNumberFormatter.Format(c.Phone) ?? "", MobileNumberFormatter.Format(c.Mobile) ?? "") + ""
                })
                .FirstOrDefaultAsync();

            // An unknown company also returns an empty DTO, and the branch is not looked up.
            if (company == null)
                return new CompanyInfoDto();

            // دریافت اطلاعات شعبه
            if (branchId.HasValue && branchId.Value > 0)
            {
                // The branch must belong to the requested company; otherwise the branch fields
                // keep their defaults.
                var branch = await context.Branches
                    .AsNoTracking()
                    .FirstOrDefaultAsync(b => b.Id == branchId.Value && b.CompanyId == companyId.Value);

                if (branch != null)
                {
                    company.BranchCode = branch.Code ?? "";
                    company.BranchName = branch.Name ?? "";
                    company.BranchPhone = branch.PhoneNumber ?? "";
                    company.BranchAddress = branch.Address ?? "";
                    company.BranchDescription = branch.Description ?? "";
                    company.BranchIsDefault = branch.IsDefault;
                    company.BranchIsActive = branch.IsActive;
                }
            }

            return company;
        }

        /// <summary>
        /// میانگین قیمت خرید هر کالا
        /// </summary>
        private sealed class ProductAveragePriceRow
        {
            /// <summary>
            /// SqlQuery maps columns by name, so these property names must match the ProductId and
            /// AveragePrice aliases. AveragePrice is nullable because the fallback subquery can
            /// yield NULL.
            /// </summary>
            public long ProductId { get; set; }
            public decimal? AveragePrice { get; set; }
        }
    }
}
