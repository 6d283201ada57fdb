/*
 * Builds and applies image sync packages between a branch and a server. On the sending side,
 * composeImage selects photo, finger and backlog rows for a date window and the active PhID. It
 * adds a new PHSyncMast audit row, writes everything to XML and compresses it to a "P" file, and
 * only then saves the audit row. On the receiving side, receiveImageData unpacks a "P" file or
 * reads an "X" file and checks the package against the location's last recorded sync. It then
 * stores new backlog rows, posts the audit rows and replaces PhotoMast rows one by one. Every
 * database step first switches to the "_P" database when the config says P data shares the main
 * database.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.IO;
using DataAccess;
using Common;
using BusinessRules;

namespace dbprocessUI
{
	/// <summary>
	/// Keeps no fields; each method creates its own DataBase, ConfigMast and connection, so the
	/// only ordering that matters is the sequence inside the compose and receive paths.
	/// </summary>
	class DbProcessImageHelper
	{
		//Process compose and recieve data methods for Image SYnc data at client and server
		//1. composeImage().
		//2. getLastPSyncDate().
		//3. receiveImageData().


		public DateTime getLastPSyncDate()
		{
			// The always-true filter covers every location, giving the latest tdt among all rows
			// with r=0 and t=0.
			return this.getLastPSyncDate("1=1");
		}

		/// <summary>
		/// Returns the latest tdt among PHSyncMast rows with r and t both zero that also match the
		/// filter. The filter is appended raw after "and", so callers must double any quotes
		/// themselves, as validateReceiveTimeZone does for locid.
		/// </summary>
		public DateTime getLastPSyncDate(String filterCondtion)
		{
			// this will generate dataset with records of principal wise personal data
			DateTime maxDateTime;
			DataBase db = new DataBase();
			// Fallback used when nothing matches or the query fails; day and month are both 01, so
			// it reads the same whichever comes first in the current culture.
			maxDateTime = DateTime.Parse("01/01/2000");
			String queryString = " select max(tdt) from phsyncmast where r=0 " + " and t=0 " + " and "
				+ filterCondtion;
			ConfigMast configMast = new ConfigMast();
			try
			{
				using (IDbConnection conn = db.GetConnection())
				{
					if (configMast.getIsPDataInSameDB() == (int)DataInSameDB.YES)
					{
						// The switch must happen before the query runs, e.g. database Branch
						// becomes Branch_P.
						conn.ChangeDatabase(conn.Database + "_P");
					}
					object maxDateString = db.ExecuteScalar(conn, CommandType.Text, queryString);
					// MAX over zero rows yields DBNull, so the 2000 default is kept.
					if (maxDateString != DBNull.Value)
					{
						maxDateTime = DateTime.Parse(maxDateString.ToString());
					}
					conn.Close();
				}
			}
			catch (Exception ex)
			{
				// The error is shown and swallowed, so the caller still gets a date, possibly the
				// default.
				MessageBox.Show(ex.ToString());
			}
			return maxDateTime;
		}

		/// <summary>
		/// Returns true only when the compressed file exists and the audit row is saved. The output
		/// name is strXmlfile with its last character replaced by "P", e.g. C:\out\img.X becomes
		/// C:\out\img.P.
		/// </summary>
		public bool composeImage(DateTime fdt, DateTime tdt, String strXmlfile)
		{

			DbProcessDataHelper dbDataHelper = new DbProcessDataHelper();

			string appPath = Application.StartupPath;
			DateTime datetimecreated = System.DateTime.Now;
			String cleanFdt = Utility.CleanDate(fdt.ToString());
			String cleanTdt = Utility.CleanDateTime(tdt.ToString());
			DataSet imageListTbldDs = getTableListDsForImageCompose();
			// One condition is applied to every listed table, so each must have edt and PhID
			// columns; both date bounds are inclusive.
			String strCondi = " edt >= '" + cleanFdt + "' and edt <= '" + cleanTdt + "'";
			strCondi = strCondi + " AND PhID ='" + Settings.companyInfo.ActivePHID + "'";
			DataSet imageSyncDs = new DataSet();
			// A table that can't be fetched stops the compose, so no audit row marks its data as sent.
			if (!buildImageSyncDs(imageSyncDs, imageListTbldDs, strCondi))
			{
				return false;
			}
			//Feed the Audit Records
			DataSet phSyncMastDs = new DataSet();
			// Loads the empty PHSyncMast schema and adds the single audit row for this fdt..tdt
			// window.
			phSyncMastDs = insertPHSyncMastToDs(phSyncMastDs, fdt, tdt);
			// A separate copy goes into the package because a DataTable can belong to only one
			// DataSet, and phSyncMastDs is still needed for the database save below.
			DataTable phSyncMastTbl = new DataTable(LibConstants.PhSyncMastTableName);
			foreach (DataColumn dtCol in phSyncMastDs.Tables[LibConstants.PhSyncMastTableName].Columns)
			{
				phSyncMastTbl.Columns.Add(dtCol.ColumnName.ToString(), dtCol.DataType);
			}
			foreach (DataRow dr in phSyncMastDs.Tables[LibConstants.PhSyncMastTableName].Rows)
			{
				DataRow ndr = phSyncMastTbl.NewRow();
				foreach (DataColumn dtCol in phSyncMastDs.Tables[LibConstants.PhSyncMastTableName].Columns)
				{
					if (dtCol.ColumnName.ToLower() == "phid")
					{
						// A PhID that is DBNull or null is replaced by the row's LOCID in the
						// packaged copy.
						ndr[dtCol.ColumnName] = (dr[dtCol.ColumnName] != DBNull.Value && dr[dtCol.ColumnName] != null && dr[dtCol.ColumnName] != (object)String.Empty) ? dr[dtCol.ColumnName].ToString() : dr["LOCID"];
					}
					else
					{
						ndr[dtCol.ColumnName] = dr[dtCol.ColumnName];
					}

				}
				phSyncMastTbl.Rows.Add(ndr);
			}
			imageSyncDs.Tables.Add(phSyncMastTbl);
			// The XML must be fully written before it is compressed into the "P" file.
			DbProcessUIHelper.dsToXml(imageSyncDs, strXmlfile);
			DbProcessHelper dbProcessHelper = new DbProcessHelper();
			string sourceFileName = strXmlfile.Trim().Substring(0, strXmlfile.Length - 1) + "P"; ;
			// An older file of the same name is removed so the existence check after compression
			// reflects only this run.
			if (File.Exists(sourceFileName))
			{
				File.Delete(sourceFileName);
			}
			try
			{
				DbProcessUIHelper.compressFile(strXmlfile, sourceFileName);
				// The uncompressed XML is deleted only if compressFile returned without throwing.
				File.Delete(strXmlfile);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
			// Compression can return without producing output, so the file's presence is the real
			// success test.
			if (!File.Exists(sourceFileName))
			{
				MessageBox.Show("File composing failed because of 7za.EXE,Retry");
				return false;
			}
			//We are marking the SyncMast Entries only after confimation of successful Compose
			DataBase db = new DataBase();
			ConfigMast configMast = new ConfigMast();
			try
			{
				using (IDbConnection conn = db.GetConnection())
				{
					if (configMast.getIsPDataInSameDB() == (int)DataInSameDB.YES)
					{
						conn.ChangeDatabase(conn.Database + "_P");
					}
					// The audit row is saved in its own serializable transaction; if this fails,
					// false is returned while the package file stays on disk.
					db.prepareDsForUpdationWithoutEDT(phSyncMastDs);
					IDbTransaction sqlTransaction = conn.BeginTransaction(IsolationLevel.Serializable);
					db.UpdateDataset(phSyncMastDs, EntryEnum.Add, sqlTransaction);
					sqlTransaction.Commit();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + " PHSyncMast Table not updated ");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Lists the three tables to package, one per row, in the order buildImageSyncDs fetches
		/// them.
		/// </summary>
		public DataSet getTableListDsForImageCompose()
		{
			DataSet tableListDs = new DataSet();
			DataTable tableDt = new DataTable();
			tableDt.Columns.Add("tblname");
			tableDt.Columns.Add("flddesc");

			tableListDs.Tables.Add(tableDt);
			tableListDs.Tables[0].Rows.Add(LibConstants.PhotoMastTableName, "M1");
			tableListDs.Tables[0].Rows.Add(LibConstants.FingerMastTableName, "M1");
			tableListDs.Tables[0].Rows.Add(LibConstants.BackLogTableName, "T5");
			return tableListDs;
		}

		/// <summary>
		/// Fills syncDs with one table per listed name, each through its own connection. A table
		/// that fails is reported and makes the result false, but the loop still goes on to load
		/// the remaining tables.
		/// </summary>
		private bool buildImageSyncDs(DataSet syncDs, DataSet tblDs, String strCondi)
		{
			bool retState = true;
			String tName, strSelect;
			DataBase db = new DataBase();
			ConfigMast configMast = new ConfigMast();
			foreach (DataRow dr in tblDs.Tables[0].Rows)
			{
				tName = dr[LibConstants.TbldsTblnameCOLUMN].ToString();
				strSelect = "SELECT * FROM " + tName;
				if (!string.IsNullOrEmpty(strCondi))
				{
					strSelect = strSelect + " WHERE " + strCondi;
				}
				using (IDbConnection conn = db.GetConnection())
				{
					try
					{						
						if (configMast.getIsPDataInSameDB() == (int)DataInSameDB.YES)
						{
							conn.ChangeDatabase(conn.Database + "_P");
						}
						db.ExecuteDataset(conn, CommandType.Text, strSelect);
						IDbCommand sqlCommand = db.getSqlStringCommand(strSelect);
						// Rows land in a table named after the source table, which is the name the
						// receive side looks up in the XML.
						db.FillDataset(conn, sqlCommand, syncDs, tName);
					}
					catch (Exception ex)
					{
						MessageBox.Show(" Error while feching records from " + tName.ToString() + " \n " + ex.ToString());
						retState = false;
					}
				}
			}
			return retState;
		}

		/// <summary>
		/// When the schema loads, adds one row with r=0, t=0, SlNo 1, LocID and PhID set to the
		/// active PhID, the given from/to dates and the local UTC offset. Otherwise the passed
		/// dataset comes back unchanged.
		/// </summary>
		public DataSet insertPHSyncMastToDs(DataSet phSyncMastDs, DateTime fdt, DateTime tdt)
		{
			if (this.fillPhSyncMast(phSyncMastDs))
			{
				DataBase db = new DataBase();
				DataRow dr = phSyncMastDs.Tables[LibConstants.PhSyncMastTableName].NewRow();
				dr[LibConstants.PhSyncMastIDCOLUMN] = Utility.GenerateId(LibConstants.PhSyncMastTableName);
				dr[LibConstants.RCOLUMN] = 0;
				dr[LibConstants.TCOLUMN] = 0;
				dr[LibConstants.SlNoCOLUMN] = 1;
				dr[LibConstants.LocIdCOLUMN] = Settings.companyInfo.ActivePHID;
				// Read once so Dt and Edt come from the same entry time.
				DateTime entrydt = db.GetEntrydt();
				dr[LibConstants.DtCOLUMN] = Utility.CleanDate(entrydt.ToString());
				dr[LibConstants.PhIdCOLUMN] = Settings.companyInfo.ActivePHID;
				dr[LibConstants.FdtCOLUMN] = fdt;
				dr[LibConstants.TdtCOLUMN] = tdt;
				dr[LibConstants.EdtCOLUMN] = entrydt;
				dr[LibConstants.FileNameCOLUMN] = "";
				dr[LibConstants.RemarkCOLUMN] = "";
				//Fetching Time Zone
				TimeZone tz = TimeZone.CurrentTimeZone;
				// Stored as a TimeSpan, e.g. 05:30:00 for UTC+5:30; the receiver compares its
				// string form with its own offset.
				TimeSpan utcOffset = tz.GetUtcOffset(DateTime.Now);
				dr[LibConstants.BranchTimeZone] = utcOffset;
				phSyncMastDs.Tables[0].Rows.Add(dr);
			}
			return phSyncMastDs;
		}

		/// <summary>
		/// strfilename is a bare name inside the image data folder, since paths are built as
		/// destPath + "\\" + filename. Names ending in neither P nor X return false untouched. Any
		/// exception is shown and rethrown rather than returned as false.
		/// </summary>
		public Boolean receiveImageData(string strfilename)
		{
			//return true->success    else false
			//strfilename is the full path file name
			bool retState = false;
			String filename = strfilename.Trim();
			string xmlfilename = "";
			string appPath = DbProcessUIHelper.getAppStartupPath();
			string SourcePath = appPath;
			DbProcessUIHelper.setDirectories(appPath);
			String destPath = SourcePath + LibConstants.ImageDataFolderName;
			if (filename.EndsWith("P") || filename.EndsWith("X"))
			{
				string udtlogCaption = string.Empty;
				retState = true;
				try
				{
					if (filename.EndsWith("P"))
					{
						// e.g. img.P is expected to unpack to img.X in the same folder.
						xmlfilename = filename.Substring(0, filename.Length - 1) + "X";
						//Now we are supporting 7z 64 suite, where both are P(image) and X(Xml) compressed as one file.
						//So we are going back to simple way of using the input file itself for decompressin.
						DbProcessUIHelper.deCompressFile(destPath, destPath + "\\" + filename);
					}
					if (filename.EndsWith("X")) xmlfilename = filename;
					DataSet xmlDataSet = new DataSet();
					DbProcessDataHelper dbDataHelper = new DbProcessDataHelper();
					xmlDataSet = dbDataHelper.xmlToDs(destPath + "\\" + xmlfilename);
					// Needs the PhotoMast table in the package; updateImageData sets this column
					// on rows it rejects.
					xmlDataSet.Tables[LibConstants.PhotoMastTableName].Columns.Add("Flag", typeof(System.Int16));
					if (this.validateReceiveTimeZone(xmlDataSet))
					{
						try
						{
							// Resets every row to Unchanged, which the SetAdded calls in
							// updateBackLogData require. It also means that after the update, only
							// rows flagged in updateImageData count as Modified.
							xmlDataSet.AcceptChanges();
							if (updateBackLogData(xmlDataSet))
							{
							retState = this.updateImageData(xmlDataSet);
							// Returns null when no row was flagged; otherwise the rejected rows
							// are saved under the received name in the rejected folder.
							DataSet backLogDs = xmlDataSet.GetChanges(DataRowState.Modified);
							if (backLogDs != null)
							{
								string appPathBackLag = DbProcessUIHelper.getAppStartupPath();
								string pathBackLog = appPathBackLag + LibConstants.ImageRejectedFolderName
									+ strfilename;
								DbProcessUIHelper.dsToXml(backLogDs, pathBackLog);
							}
						}
							else
							{
								retState = false;
							}
						}
						catch (Exception ex)
						{
							throw new Exception(udtlogCaption.ToString() + " " + ex.ToString());
						}
						if (retState)
						{
							// Files are deleted only on full success, so a failed package stays in
							// place for another attempt.
							if (filename.EndsWith("P")) File.Delete(destPath + "\\" + filename);
							File.Delete(destPath + "\\" + xmlfilename);
						}
					}
					else
					{
						retState = false;
					}
				}
				catch (Exception ex)
				{
					// This includes the time zone exception from validateReceiveTimeZone, which
					// reaches the caller as a rethrown exception.
					retState = false;
					string message = " Updation process terminated !!! \n Filename : " + filename + "\n " + ex.ToString();
					MessageBox.Show(message);
					throw new Exception(message);
				}
			}
			return retState;
		}

		/// <summary>
		/// Checks the first PHSyncMast row. If the offset column exists and differs, it throws. It
		/// returns false unless fdt &lt;= last sync &lt;= tdt. With last sync 10 Mar, a 1–15 Mar
		/// package passes, 12–20 Mar fails and 1–5 Mar fails. With no prior row, the last sync is
		/// 01/01/2000, so the package's fdt must not be later.
		/// </summary>
		private Boolean validateReceiveTimeZone(DataSet xmlDataSet)
		{
			Boolean isValidTimeZone = true;
			TimeZone tz = TimeZone.CurrentTimeZone;
			TimeSpan utcOffset = tz.GetUtcOffset(DateTime.Now);
			if (xmlDataSet.Tables["PHSyncMast"].Columns.Contains(LibConstants.BranchTimeZone)
				&& xmlDataSet.Tables["PHSyncMast"].Rows[0][LibConstants.BranchTimeZone].ToString() != utcOffset.ToString())
			{
				isValidTimeZone = false;
				throw new Exception(" XML TimeZone  and System Time Zones are Not Equal....  Process Is Terminated.(XmlTimeZone " + xmlDataSet.Tables["PHSyncMast"].Rows[0][LibConstants.BranchTimeZone].ToString() + " System Time Zone " + utcOffset.ToString());
			}

			string locId = xmlDataSet.Tables["PHSyncMast"].Rows[0][LibConstants.LocIdCOLUMN].ToString();
			DateTime xmlTdt = DateTime.Parse(xmlDataSet.Tables["PHSyncMast"].Rows[0][LibConstants.TdtCOLUMN].ToString());
			DateTime xmlFdt = DateTime.Parse(xmlDataSet.Tables["PHSyncMast"].Rows[0][LibConstants.FdtCOLUMN].ToString());

			// Limits the last-sync lookup to the package's location, with quotes doubled for the
			// raw filter.
			DateTime lastSyncDate = this.getLastPSyncDate("locid = '" + locId.Replace("'", "''") + "'");
			// Comparing the Data Synced XML with the Last Successfully Synced SYSTEM Date is it in Time Frame

			if (xmlTdt < lastSyncDate
				|| xmlFdt > lastSyncDate)
			{
				MessageBox.Show(" Last sucessfull updation for the location on " + lastSyncDate.ToString()
								+ " \n  Xml Data's Tdt is Lesser than this date ! ");
				isValidTimeZone = false;
			}
			return isValidTimeZone;
		}



		/// <summary>
		/// Posts the audit rows first, and posts no images if that fails. Each PhotoMast row that
		/// passes validatePartyMastID is replaced in its own serializable transaction. A failed row
		/// is rolled back alone and makes the result false, but later rows are still processed.
		/// Rows that do not pass are flagged.
		/// </summary>
		private Boolean updateImageData(DataSet xmlDataSet)
		{
			//Timezones has been matched before calling this.
			Boolean retState = true;
			//Post PhSyncmast regardless of keys. since audit has to be stored afterwards
			DataTable phSyncMastTbl = xmlDataSet.Tables[LibConstants.PhSyncMastTableName];
			if (this.postPHSyncMast(phSyncMastTbl))
			{
				//Now start posting Images.
				String deleteQuery = "";
				DataBase db = new DataBase();
				// One connection serves every row and is disposed after the loop.
				IDbConnection conn = db.GetConnection();
				ConfigMast configMast = new ConfigMast();
				if (configMast.getIsPDataInSameDB() == (int)DataInSameDB.YES)
				{
					conn.ChangeDatabase(conn.Database + "_P");
				}
				string PhotoMastInsertQuery = "INSERT INTO PhotoMast "
					+ "(PhotoMastID,LocID,EDt,PhID,MID,OID,UN,UCID,UC,AID,AP,CDT,SecID,TNo,PartyMastId,ImageData,ImageCode,PartyNo,Name) "
					+ " VALUES "
					+ "(@PhotoMastID,@LocID,@EDt,@PhID,@MID,@OID,@UN,@UCID,@UC,@AID,@AP,@CDT,@SecID,@TNo,@PartyMastId,@ImageData,@ImageCode,@PartyNo,@Name)";
				foreach (DataRow dr in xmlDataSet.Tables[LibConstants.PhotoMastTableName].Rows)
				{
					if (validatePartyMastID(dr["PartymastId"].ToString(), dr["ImageCode"].ToString(), dr["PhId"].ToString()))
					{

						// The delete and insert together act as a replace keyed on PartyMastId and
						// ImageCode.
						deleteQuery = "DELETE FROM " + LibConstants.PhotoMastTableName
							+ " WHERE PartyMastId ='" + dr["PartymastId"].ToString().Replace("'", "''")
							+ "' AND Imagecode = '" + dr["imageCode"].ToString().Replace("'", "''") + "'";
						// The package must give ImageData as a byte array; this cast sits outside
						// the row's try, so a failure ends the whole receive.
						byte[] imageContent = (byte[])dr["ImageData"];
						DbCommand sqlCommand = db.getSqlStringCommand(PhotoMastInsertQuery);
						db.addInParameter(sqlCommand, "@PhotoMastID", DbType.String, dr["PhotoMastId"].ToString());
						db.addInParameter(sqlCommand, "@LocID", DbType.String, dr["LocId"].ToString());
						db.addInParameter(sqlCommand, "@EDt", DbType.DateTime, DateTime.Parse(dr["Edt"].ToString()));
						db.addInParameter(sqlCommand, "@PhID", DbType.String, dr["PhId"].ToString());
						db.addInParameter(sqlCommand, "@MID", DbType.String, dr["Mid"].ToString());
						db.addInParameter(sqlCommand, "@OID", DbType.String, dr["oID"].ToString());
						db.addInParameter(sqlCommand, "@UN", DbType.String, dr["uN"].ToString());
						db.addInParameter(sqlCommand, "@UCID", DbType.String, dr["UcId"]);
						db.addInParameter(sqlCommand, "@UC", DbType.String, dr["UC"]);
						db.addInParameter(sqlCommand, "@AID", DbType.String, dr["AID"]);
						db.addInParameter(sqlCommand, "@AP", DbType.String, dr["AP"]);
						db.addInParameter(sqlCommand, "@CDT", DbType.DateTime, dr["CDT"]);
						db.addInParameter(sqlCommand, "@SecID", DbType.String, dr["SecId"]);
						db.addInParameter(sqlCommand, "@TNo", DbType.String, dr["Tno"]);
						db.addInParameter(sqlCommand, "@PartyMastId", DbType.String, dr["PartyMastId"]);
						db.addInParameter(sqlCommand, "@ImageData", DbType.Binary, imageContent);
						db.addInParameter(sqlCommand, "@ImageCode", DbType.String, dr["imageCode"]);
						db.addInParameter(sqlCommand, "@PartyNo", DbType.String, dr["partyNo"]);
						db.addInParameter(sqlCommand, "@Name", DbType.String, dr["name"]);
						IDbTransaction sqlTransaction = null;
						try
						{
							sqlTransaction = conn.BeginTransaction(IsolationLevel.Serializable);
							db.ExecuteNonQuery(sqlTransaction, CommandType.Text, deleteQuery);
							db.ExecuteNonQuery(sqlTransaction, sqlCommand);
							sqlTransaction.Commit();
						}
						catch (Exception)
						{
							if (sqlTransaction != null) sqlTransaction.Rollback();
							retState = false;
						}
						if (sqlTransaction != null) sqlTransaction.Dispose();
					}
					else
					{
						//This Duplicate Image needs to be rejected
						dr.BeginEdit();
						dr["Flag"] = 1;
						dr.EndEdit();
					}
				}
				conn.Dispose();
			}
			else
			{
				retState = false;
			}
			return retState;
		}

		/// <summary>
		/// Copies each incoming audit row field by field into an empty schema loaded from the
		/// database, so column types follow the database rather than the XML. All rows are then
		/// inserted in one serializable transaction.
		/// </summary>
		public Boolean postPHSyncMast(DataTable phSyncMastTbl)
		{
			// Purpose - XML to Dataset:  
			// posting PHSyncMastTable.
			Boolean retState = true;
			DataSet existPhSyncMastDs = new DataSet();
			if (this.fillPhSyncMast(existPhSyncMastDs))
			{
				foreach (DataRow dr in phSyncMastTbl.Rows)
				{
					DataRow ndr = existPhSyncMastDs.Tables[LibConstants.PhSyncMastTableName].NewRow();
					ndr[LibConstants.PhSyncMastIDCOLUMN] = dr[LibConstants.PhSyncMastIDCOLUMN];
					ndr[LibConstants.RCOLUMN] = dr[LibConstants.RCOLUMN];
					ndr[LibConstants.TCOLUMN] = dr[LibConstants.TCOLUMN];
					ndr[LibConstants.SlNoCOLUMN] = dr[LibConstants.SlNoCOLUMN];
					ndr[LibConstants.LocIdCOLUMN] = dr[LibConstants.LocIdCOLUMN];
					ndr[LibConstants.DtCOLUMN] = dr[LibConstants.DtCOLUMN];
					ndr[LibConstants.PhIdCOLUMN] = dr[LibConstants.PhIdCOLUMN];
					ndr[LibConstants.FdtCOLUMN] = dr[LibConstants.FdtCOLUMN];
					ndr[LibConstants.TdtCOLUMN] = dr[LibConstants.TdtCOLUMN];
					ndr[LibConstants.EdtCOLUMN] = dr[LibConstants.EdtCOLUMN];
					ndr[LibConstants.FileNameCOLUMN] = dr[LibConstants.FileNameCOLUMN];
					ndr[LibConstants.RemarkCOLUMN] = dr[LibConstants.RemarkCOLUMN];
					ndr[LibConstants.BranchTimeZone] = dr[LibConstants.BranchTimeZone];
					existPhSyncMastDs.Tables[0].Rows.Add(ndr);
				}
				DataBase db = new DataBase();
				ConfigMast configMast = new ConfigMast();
				try
				{
					using (IDbConnection conn = db.GetConnection())
					{
						if (configMast.getIsPDataInSameDB() == (int)DataInSameDB.YES)
						{
							conn.ChangeDatabase(conn.Database + "_P");
						}
						db.prepareDsForUpdationWithoutEDT(existPhSyncMastDs);
						IDbTransaction sqlTransaction = conn.BeginTransaction(IsolationLevel.Serializable);
						db.UpdateDataset(existPhSyncMastDs, EntryEnum.Add, sqlTransaction);
						sqlTransaction.Commit();
					}
					retState = true;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + " PHSyncMast Table not updated ");
					retState = false;
				}
			}
			else
			{
				retState = false;
			}
			return retState;
		}

		/// <summary>
		/// The always-false condition loads only the PHSyncMast schema as table "PHSyncMast"; on
		/// failure the error is shown and false returned.
		/// </summary>
		private bool fillPhSyncMast(DataSet tempDs)
		{
			bool retState = true;
			String selectQuery = " select * from phsyncmast " + "where 1<>1 ";
			DataBase db = new DataBase();
			ConfigMast configMast = new ConfigMast();
			try
			{
				using (IDbConnection conn = db.GetConnection())
				{
					if (configMast.getIsPDataInSameDB() == (int)DataInSameDB.YES)
					{
						conn.ChangeDatabase(conn.Database + "_P");
					}
					IDbCommand sqlCommand = db.getSqlStringCommand(selectQuery);
					db.FillDataset(conn, sqlCommand, tempDs, "PHSyncMast");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				retState = false;
			}
			return retState;
		}

		/// <summary>
		/// Exceptions propagate, but the finally block still disposes the connection.
		/// </summary>
		private DataSet getImageDataByPartymastID(String partyMastID, String imageCode)
		{
			String selectQuery = "SELECT PhotoMastID, LocID, PhID, PartyMastId FROM " + LibConstants.PhotoMastTableName
					+ "  WHERE PartyMastId ='" + partyMastID.Replace("'", "''") + "' AND ImageCode ='" + imageCode.Replace("'", "''") + "'";
			DataBase db = new DataBase();
			ConfigMast configMast = new ConfigMast();
			DataSet partyMastDs;
			IDbConnection conn = db.GetConnection();
			try
			{
				if (configMast.getIsPDataInSameDB() == (int)DataInSameDB.YES)
				{
					conn.ChangeDatabase(conn.Database + "_P");
				}
				partyMastDs = db.ExecuteDataset(conn, CommandType.Text, selectQuery);
			}
			finally
			{
				conn.Dispose();
			}
			return partyMastDs;
		}

		/// <summary>
		/// Valid when no stored row has this PartyMastId and ImageCode, or when the first one found
		/// has the same PhId. For example, a stored row from PhID A is not overwritten by the same
		/// image from PhID B; the check is exact and case-sensitive.
		/// </summary>
		private Boolean validatePartyMastID(String partyMastID, String imageCode, String phiID)
		{
			Boolean isValidPartyMast = true;
			DataSet dsPartymastICodeAndPhid = getImageDataByPartymastID(partyMastID, imageCode);
			if (dsPartymastICodeAndPhid != null)
			{
				if (dsPartymastICodeAndPhid.Tables[0].Rows.Count != 0)
				{
					if (phiID.Equals(dsPartymastICodeAndPhid.Tables[0].Rows[0]["PhId"].ToString()))
					{
						isValidPartyMast = true;
					}
					else
					{
						isValidPartyMast = false;
					}
				}
			}
			return isValidPartyMast;
		}
		/// <summary>
		/// Upadates back lag information if any
		/// </summary>
		private bool updateBackLogData(DataSet xmlDataSet)
		{
			// With no backlog rows, returns true. A row is marked Added when getBackLogID returns
			// null or empty for its BackLogId; other rows stay Unchanged and are skipped. Any
			// failure while saving returns false, which stops the image update in
			// receiveImageData.
			bool result = true;
			DataTable dtBackLog = xmlDataSet.Tables[LibConstants.BackLogTableName];
			if (dtBackLog.Rows.Count > 0)
			{
				DbProcessDataHelper helper = new DbProcessDataHelper();
				foreach (DataRow drBackLog in dtBackLog.Rows)
				{
					if (String.IsNullOrEmpty(helper.getBackLogID(drBackLog["BackLogId"].ToString())))
					{
						drBackLog.SetAdded();
					}
				}
				DataTable dtChanges = new DataTable();
				dtChanges = dtBackLog.GetChanges(DataRowState.Added);
				if (dtChanges != null && dtChanges.Rows.Count > 0)
				{
					DataBase db = new DataBase();
					ConfigMast configMast = new ConfigMast();
					DataSet dataset = new DataSet();
					// GetChanges returns a detached copy, so it can be attached to this new
					// dataset for UpdateDataset.
					dataset.Tables.Add(dtChanges);
					try
					{
						dataset.ExtendedProperties.Add(LibConstants.PrepareDSForUpdation, true);
						using (IDbConnection conn = db.GetConnection())
						{
							if (configMast.getIsPDataInSameDB() == (int)DataInSameDB.YES)
							{
								conn.ChangeDatabase(conn.Database + "_P");
							}
							// All new backlog rows are inserted in a single ReadUncommitted
							// transaction.
							IDbTransaction tran = conn.BeginTransaction(IsolationLevel.ReadUncommitted);
							db.UpdateDataset(dataset, EntryEnum.Add, tran);
							tran.Commit();
						}
					}
					catch
					{
						result = false;
					}
				}
			}
			return result;
		}
	}
}
