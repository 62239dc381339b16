/*
 * Loads every local ledger and runs the ledger statistics query for each over the widest time
 * range, DateTime.MinValue to DateTime.MaxValue, then writes the elapsed milliseconds to the
 * console.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace NORVAVAN.PdmIR.Application.Statistics.Service
{
    public class PreLoadDataService
    {
        public void PreLoadData()
        {
            Stopwatch stopwatch=new Stopwatch();
            stopwatch.Start();
            QueryLocalLedgerService localLedgerService = new QueryLocalLedgerService();
            QueryStatisticsService statisticsService = new QueryStatisticsService();
            AppServiceResult<List<LedgerDTO>> appServiceResult = localLedgerService.QueryLedger();
            // When the ledger query fails, no statistics run, but the timing is still printed.
            if (appServiceResult.IsSuccess)
            {
                foreach(var ledger in appServiceResult.Data){
                    // The returned result is not kept, and a ledger that is not found yields a
                    // failed result rather than an exception.
                    statisticsService.GetLedgerInspectionStatistics(new LedgerID(ledger.ID), new QueryTime(DateTime.MinValue,DateTime.MaxValue));
                }
            }
            stopwatch.Stop();
            Console.WriteLine("耗时："+stopwatch.Elapsed.TotalMilliseconds);
        }
    }
}
