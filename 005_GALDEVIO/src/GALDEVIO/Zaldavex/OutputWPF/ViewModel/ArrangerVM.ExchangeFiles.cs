/*
 * Lets the user replace the content of engravable objects in the arranger with job files picked in
 * a file dialog. ExchangeFile collects the target arranger indexes, opens the dialog with a filter
 * from the output module and a start folder from the registry settings, and checks each chosen
 * file with the output module. It then builds one LoadFileParams per valid file, or per selected
 * separation of a single file, and pairs targets with parameter sets by position. Exchange asks
 * the arranger to swap the content, refreshes the affected objects and the job, and raises
 * property-change notifications for the bindings. CopyDataClicked only queues CopyData on the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows.Threading;
using GALDEVIO.Zaldavex.BasicCLRLib;
using CAMInterOpLib;
using RegistryModuleLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using TextMgrLib;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
  {
  /// <summary>
  ///   Arranger view model class
  /// </summary>
  public partial class ArrangerVM :
    ViewModelBase,
    IArrangerVM,
    IArrangerPreviewCB,
    IArrangerInconsistencyCB,
    IUnitSinkObj
    {
    #region Methods

      /// <summary>
      ///   Exchange a file [open file dialog]
      /// </summary>
      /// <param name="u_uiArrangerIdx"> </param>
      private void ExchangeFile(uint u_uiArrangerIdx)
        {
        // Any exception in the whole flow, from COM calls, dialogs or string handling, ends in the
        // catch at the bottom and is shown as an error dialog instead of propagating.
        try
          {
          // Targets and parameter sets are gathered separately and later paired by list position,
          // so the order of entries decides which file goes to which object.
          List<uint> maArrangerIdx = new List<uint>();
          List<LoadFileParams> maFileParams = new List<LoadFileParams>();
          string msFileFilter;
          _EPDFLicenseMode mPDFMode;
          int mResult;

          // uint.MaxValue means no specific object: every object that is neither Mark nor Text
          // becomes a target. Otherwise the clicked object goes first, and the later trimming
          // keeps leading entries, so it is always served first.
          if (u_uiArrangerIdx != uint.MaxValue)
            {
            maArrangerIdx.Add(u_uiArrangerIdx);
            // Other selected objects are added only when more than one list entry is
            // multi-selected; the clicked object is skipped by index so it is not added twice.
            if (m_MultiSelectedObjListIdx.Count > 1)
              {
              for (int miIdx = 0; miIdx < m_EngrObjList.Count; miIdx++)
                {
                if (m_MultiSelectedObjListIdx.Contains(miIdx))
                  {
                  if (u_uiArrangerIdx != m_EngrObjList[miIdx].ArrangerIdx)
                    {
                    _EEngravableObjectType ObjectType;
                    m_pArranger.GetObjectType(m_EngrObjList[miIdx].ArrangerIdx,
                      out ObjectType);
                    // Mark and Text objects are left out. For example, the clicked file object
                    // plus a selected text object and a selected file object give two targets.
                    if (ObjectType != _EEngravableObjectType.EngravableObjectType_Mark && ObjectType != _EEngravableObjectType.EngravableObjectType_Text)
                      {
                      maArrangerIdx.Add(m_EngrObjList[miIdx].ArrangerIdx);
                      }
                    }
                  }
                }
              }
            }
          else
            {
            for (int miIdx = 0; miIdx < m_EngrObjList.Count; miIdx++)
              {
              _EEngravableObjectType ObjectType;
              m_pArranger.GetObjectType(m_EngrObjList[miIdx].ArrangerIdx, out ObjectType);
              if (ObjectType != _EEngravableObjectType.EngravableObjectType_Mark && ObjectType != _EEngravableObjectType.EngravableObjectType_Text)
                {
                maArrangerIdx.Add(m_EngrObjList[miIdx].ArrangerIdx);
                }
              }
            }

          // The output module supplies the filter string and the PDF license mode, and both are
          // passed on to the dialog.
          m_pOutputModule.GetFileSelectFilter(_EFileSelectFilter.FileSelectFilter_JobWizard,
            out msFileFilter, out mPDFMode);

          mResult = 0;
          // pGenSettings is a COM object released in the finally block, which also runs when the
          // user cancels and the method returns early.
          IGeneralSettings pGenSettings = null;
          try
            {
            ArionGlobals.DllGetArionRegistry(ref pGenSettings, false);
            int nDefaultExtensionFilter = 0;
            string msActDir = null;

            string msFilterString = msFileFilter;
            // The filter string is split on '#' into the separate dialog filter entries.
            string[] maDefaultExtensionFilter = msFilterString.Split('#');


            pGenSettings.GetJobWizardFileFilterIndex(out nDefaultExtensionFilter);
            pGenSettings.GetLastUsedDir(out msActDir);
            // The start folder is the last used folder; the pattern folder replaces it when it is
            // empty or when IsHiddenDir returns null or true.
            if (string.IsNullOrEmpty(msActDir))
              {
              pGenSettings.GetPatternDir(out msActDir);
              }
            else
              {
              if (InfoHelper.IsHiddenDir(msActDir) == null
                    || InfoHelper.IsHiddenDir(msActDir) == true)
                {
                pGenSettings.GetPatternDir(out msActDir);
                }
              }
            // Multi-select is passed to the constructor and also set on the property only when
            // there is more than one target, so a single target can take just one file.
            SelectFileDialog mFileDlg = new SelectFileDialog(msActDir, maDefaultExtensionFilter,
              true/*const.*/,
              false/*const.*/,
              false/*const.*/,false/*const.*/,false/*const.*/,nDefaultExtensionFilter,
              mPDFMode,
              FileSelectOptions.ClearOldFile
                | FileSelectOptions.Duplicate
                | FileSelectOptions.ClippingPath
                | FileSelectOptions.EraseBorder
                | FileSelectOptions.Rotate
                | FileSelectOptions.Sep
                | FileSelectOptions.ContinuousRaster,
              ((maArrangerIdx.Count > 1) ? true : false),
              false
              )
            {
            MultiSelect = (maArrangerIdx.Count > 1)
            };
            if (mFileDlg.ShowDialog() == true)
              {
              string msAllFiles = mFileDlg.SelectedFile;
              // SelectedFile joins paths with '|' and may end in '|'. Dropping that last character
              // keeps Split from giving an empty entry, e.g. "a.pdf|b.tif|" becomes two paths.
              if (msAllFiles[msAllFiles.Length - 1] == '|')
                {
                msAllFiles = msAllFiles.Remove(msAllFiles.Length - 1, 1);
                }

              string[] maselectedFiles = msAllFiles.Split('|');
              // One file with more than one separation in the dialog is handled per separation:
              // each selected separation becomes its own parameter set for the same file, so one
              // file can fill several targets.
              if ((maselectedFiles.Length == 1) && (mFileDlg.OpenParams.Sep != null)
                    && (1 < mFileDlg.OpenParams.Sep.Count))
                {
                sbyte mbFileVaild;
                sbyte mbFileContainsSeparation;
                sbyte mbDuoIsSelected;
                m_pOutputModule.IsJobFileValid(maselectedFiles[0], out mbFileVaild,
                  out mbFileContainsSeparation, out mbDuoIsSelected);

                if (Convert.ToBoolean(mbFileVaild))
                  {
                  foreach (Separations miSeparations in mFileDlg.OpenParams.Sep)
                    {
                    if (miSeparations.Selected)
                      {
                      LoadFileParams pFileparams = new LoadFileParams();
                      pFileparams.Invert = mFileDlg.OpenParams.Invert;
                      pFileparams.PDFPage = mFileDlg.OpenParams.PDFPage;
                      pFileparams.PDFRes = mFileDlg.OpenParams.PDFRes;
                      pFileparams.Rotate = mFileDlg.OpenParams.Rotate;
                      pFileparams.SelectedFiles = maselectedFiles[0];
                      // Each entry gets a fresh copy of the full separation list in which only the
                      // separation with the matching ScreenName is Selected. Exchange turns that
                      // into an index, e.g. Cyan, Magenta, Black with Magenta and Black selected
                      // gives two entries marking Magenta and Black.
                      pFileparams.Sep = new List<Separations>();
                      foreach (Separations S in mFileDlg.OpenParams.Sep)
                        {
                        pFileparams.Sep.Add(new Separations(null)
                        {
                          ScreenName = S.ScreenName,
                          BaseColor = S.BaseColor,
                          IsHalfTone = S.IsHalfTone,
                          Selected = (S.ScreenName == miSeparations.ScreenName)
                        });
                        }
                      maFileParams.Add(pFileparams);
                      }
                    }
                  }
                else
                  {
                  string msTitleText = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Error);
                  // With no separation in the file, or with duo selected, the no-separation
                  // warning is shown; otherwise the invalid-format text. A second line asks for
                  // another file.
                  string msMessage = ((Convert.ToBoolean(mbFileContainsSeparation) == false)
                    ? ZaldavexTextMgr.GetWarningText(EWarningNr.WarningNr_FileContainsNoSeparation)
                    : ((Convert.ToBoolean(mbDuoIsSelected) == true)
                      ? ZaldavexTextMgr.GetWarningText(EWarningNr.WarningNr_FileContainsNoSeparation)
                      : ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_InvalidFileOrFileFormat)));
                  string msSecondRow = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_SelectAnotherFile);

                  msMessage += "\n";
                  msMessage += msSecondRow;
                  ZaldavexTextMgr.ShowCustomDialog(msTitleText, msMessage, (int)ETaskDialogButtons.TDCBF_YES_BUTTON);
                  }
                }
              else
                {
                // Each file is checked on its own; invalid ones are reported and skipped while the
                // valid ones are still used. Sep is not assigned here.
                foreach (string miSelectedFile in maselectedFiles)
                  {
                  sbyte mbFileVaild;
                  sbyte mbFileContainsSeparation;
                  sbyte mbDuoIsSelected;
                  m_pOutputModule.IsJobFileValid(miSelectedFile, out mbFileVaild, out mbFileContainsSeparation,
                    out mbDuoIsSelected);
                  if (Convert.ToBoolean(mbFileVaild))
                    {
                    maFileParams.Add(new LoadFileParams()
                    {
                      Invert = mFileDlg.OpenParams.Invert,
                      PDFPage = mFileDlg.OpenParams.PDFPage,
                      PDFRes = mFileDlg.OpenParams.PDFRes,
                      Rotate = mFileDlg.OpenParams.Rotate,
                      SelectedFiles = miSelectedFile
                    });
                    }
                  else
                    {
                    string msTitleText = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Error);
                    string msMessage = ((Convert.ToBoolean(mbFileContainsSeparation) == false)
                      ? ZaldavexTextMgr.GetWarningText(EWarningNr.WarningNr_FileContainsNoSeparation)
                      : ((Convert.ToBoolean(mbDuoIsSelected) == true)
                        ? ZaldavexTextMgr.GetWarningText(EWarningNr.WarningNr_FileContainsNoSeparation)
                        : ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_InvalidFileOrFileFormat)));
                    string msSecondRow = ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_SelectAnotherFile);

                    msMessage += "\n";
                    msMessage += msSecondRow;
                    ZaldavexTextMgr.ShowCustomDialog(msTitleText, msMessage, (int)ETaskDialogButtons.TDCBF_YES_BUTTON);
                    }
                  }
                }

              // mResult counts the usable parameter sets; zero means nothing is exchanged.
              mResult = maFileParams.Count;

              // The filter index and the folder of the first chosen file are saved even when no
              // file turned out valid.
              pGenSettings.SetJobWizardFileFilterIndex(mFileDlg.SelectedFilterIdx);
              if (maselectedFiles.Length > 0)
                {
                pGenSettings.SetLastUsedDir(System.IO.Path.GetDirectoryName(maselectedFiles[0]));
                }
              }
            else
              {
              // On cancel nothing is exchanged; the finally block still releases the settings
              // object.
              mResult = 0;
              return;
              }
            }
          finally
            {
            if (pGenSettings != null)
              {
              Marshal.ReleaseComObject(pGenSettings);
              }
            }
          if (mResult != 0)
            {
            // if several template objects are selected, apply the new content to all selected template objects 
            if (maArrangerIdx.Count > 1 && maFileParams.Count == 1)
              {
              // One file and several targets: the user decides whether it goes to all. No keeps
              // only the first, clicked target; yes adds the same parameter object again for every
              // further target.
              ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_PlaceOnAllTemplateObjects,
                (int)ETaskDialogCommonButtonFlags.TDCBF_YES_BUTTON
                  | (int)ETaskDialogCommonButtonFlags.TDCBF_NO_BUTTON);
              // mResult is reused for the dialog answer; nothing after this block reads it.
              mResult = ZaldavexTextMgr.GetResult();
              if (mResult == (int)ETaskDialogResultEnum.TDR_NO)
                {
                maArrangerIdx.RemoveRange(1, maArrangerIdx.Count - 1);
                }
              else
                {
                for (int miIdx = 1; miIdx < maArrangerIdx.Count; miIdx++)
                  {
                  maFileParams.Add(maFileParams[0]);
                  }
                }
              }
            //data must be in the same size
            if (maArrangerIdx.Count < maFileParams.Count)
              {
              maFileParams.RemoveRange(maArrangerIdx.Count, maFileParams.Count - maArrangerIdx.Count);
              }
            else if (maArrangerIdx.Count > maFileParams.Count)
              {
              maArrangerIdx.RemoveRange(maFileParams.Count, maArrangerIdx.Count - maFileParams.Count);
              }

            // Exchange indexes the parameter array by the length of the index array, so the two
            // arrays must be the same length.
            Exchange(maArrangerIdx.ToArray(), maFileParams.ToArray());
            }
          }
        catch (Exception ex)
          {
          ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
          }
        }


      /// <summary>
      ///   Exchange a file [arranger based]
      /// </summary>
      /// <param name="u_uiArrangerIdx"> </param>
      /// <param name="u_FileParams"> </param>
      public void Exchange(uint[] u_uiArrangerIdx, LoadFileParams[] u_FileParams)
        {
          // Exceptions from the arranger or the refresh steps are caught and shown as an error
          // dialog.
          try
          {
          // All objects are swapped in the arranger first; the refresh loop runs only after every
          // exchange is done.
          for (int i = 0; i < u_uiArrangerIdx.Length; i++)
            {
            string msPath = u_FileParams[i].SelectedFiles;
            int nSep = 0;
            // nSep stays 0 when there is no separation list or nothing is selected; otherwise it
            // is the 1-based position of the first selected entry, e.g. Magenta at j = 1 gives 2.
            if (u_FileParams[i].Sep != null)
              {
              for (int j = 0; j < u_FileParams[i].Sep.Count; j++)
                {
                if (u_FileParams[i].Sep[j].Selected)
                  {
                  //sep is the selected index of the screen to compress (starting with one for the next screen)
                  nSep = j + 1;
                  break;
                  }
                }
              }
            // Invert is converted to sbyte for the COM call, and the output module and this view
            // model are passed as callbacks.
            m_pArranger.ExchangeEngraveableObject(u_uiArrangerIdx[i], msPath, u_FileParams[i].Rotate,
              Convert.ToSByte(u_FileParams[i].Invert),
              nSep, u_FileParams[i].PDFRes, m_pOutputModule as IArrangerInfoCB, this);
            }
          // Each exchanged object has its parameter caches invalidated before its data is read
          // again.
          for (int i = 0; i < u_uiArrangerIdx.Length; i++)
            {
            InvalidateAllParameter(u_uiArrangerIdx[i], false);
            InvalidateInlayParameter(u_uiArrangerIdx[i]);
            //Apply ShowColoredLayer to all objects
            m_pArranger.ShowColoredLayers(Convert.ToSByte(m_boShowColoredLayer));
            // The list is scanned up to the matching object. Objects before it only get their
            // marking parameters updated; the match clears its warnings, reads its data again,
            // updates its parameters against the machine values and its linked objects (screen
            // only), then validates inlay. The break leaves later objects untouched.
            foreach (var d in m_EngrObjList)
              {
              if (d.ArrangerIdx == u_uiArrangerIdx[i])
                {
                d.ClearWarningsListOfObject();
                d.ReadObjectData();
                //inlaying of objects or shading of objects must comply with machine values
                d.UpdateObjectParams(true, true);
                UpdateLinkObjects(d.ArrangerIdx, ESetMode.SetMode_ChangeScreenOnly);
                InvalidateAllParameter(d.ArrangerIdx, true);
                d.ValidateInlayParameter();
                break;
                }
              else
                {
                d.UpdateMarkingObjParameter();
                }
              }
            }

          // After all objects are done, the open area, the job size and the inconsistency check
          // are recalculated, and the check runs before the inconsistency notifications so the
          // bindings read fresh results.
          UpdatePrintFormOpenArea(false);
          CalcJobDimension();
          // These notifications make the bindings read the job, selection, separation and
          // parameter properties again after the content change.
          OnPropertyChanged("JobPresent");
          OnPropertyChanged("IsAnyFileObject");
          OnPropertyChanged("NoTemplateObjects");
          OnPropertyChanged("OnlyTemplateObjects");
          CheckForInconsistenciesAfterLoading();
          OnPropertyChanged("MachineInconsistenciesAvailable");
          OnPropertyChanged("DataInconsistenciesAvailable");
          OnPropertyChanged("MissingObjectsAvailable");
          OnPropertyChanged("DataConflictsAvailable");
          OnPropertyChanged("WarningsErrorsRestrictionsAvailable");
          OnPropertyChanged("CurSelObjListIdx");
          OnPropertyChanged("IsFileObject");
          OnPropertyChanged("IsAnyFileObject");
          OnPropertyChanged("IsMarkingObject");
          OnPropertyChanged("IsTextObject");
          OnPropertyChanged("IsTemplateObject");
          OnPropertyChanged("IsPlaceHolder");
          OnPropertyChanged("SeparationsAvailable");
          OnPropertyChanged("AllSeparationInfos");
          OnPropertyChanged("SelectedSeparation");
          OnPropertyChanged("SelectedSeparationInfo");
          OnPropertyChanged("RasterParameter");
          OnPropertyChanged("Relief3DParameter");
          OnPropertyChanged("OutputParameter");
          OnPropertyChanged("InlayParameter");
          OnPropertyChanged("CurSelObject");
          }
        catch (Exception ex)
          {
          // Failures in Exchange are shown to the user; objects exchanged before the failure keep
          // their new content.
          ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
          }
        }

      /// <summary>
      ///   copy separations.
      ///   dragSource.OutputData == dragTarget.OutputData
      /// </summary>
      /// <param name="u_inFromObjIdx"> </param>
      /// <param name="u_inToObjIdx"> </param>
      /// <param name="u_boIndividual"> </param>
      public void CopyDataClicked(int u_inFromObjIdx, int u_inToObjIdx, bool u_boIndividual)
        {
        // Only queuing the call is covered by this try; CopyData runs later on the dispatcher.
        try
          {
          // CopyData runs later at Normal priority on m_dispatcher with the same three arguments,
          // and this method returns without waiting for it.
          m_dispatcher.BeginInvoke(DispatcherPriority.Normal, new CopyDataDelegate(CopyData),
            u_inFromObjIdx, u_inToObjIdx, u_boIndividual);
          }
        catch (Exception ex)
          {
          ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
          }
        }
      #endregion

    }
  }
