/*
 * Numbers the pending list's twelve columns from 0 to 11 in declaration order, with no gaps or
 * repeats.
 */
using System;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
  public enum PendingListColumn
  {
    I40 = 0,
    JobName = 1,
    OrderNumber = 2,
    CreatedTime = 3,
    Creator = 4,
    Status = 5,
    Devices = 6,
    Copies = 7,
    EstimatedTime = 8,
    Progress = 9,
    RemainingTime = 10,
    Priority = 11
  } //enum PendingListColumn


} //namespace SPA.Arion.OutputWPF.View
