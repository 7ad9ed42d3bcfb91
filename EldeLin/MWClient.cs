using System;
using System.Collections.Generic;








using BxServiceCommon.Data;

using BLServicesBaseInterfaces;
using BradeRex;

namespace EldeLin
{
	/// <summary>
	/// Typed client for the middleware services. Each call builds a relative path from a controller
	/// name and, for GET, query parameters. Get, Post and Put from the base class return the reply
	/// as the requested type.
	/// </summary>
	public class MWClient : BxServiceClientLib.BxServiceClientBase, BXMWServices.IMWServices
	{
		#region Controller Names
		/// <summary>
		/// Controlier containing operations for MWServices_Common.asmx
		/// </summary>
        public const string CTR_COMMON = "bxmwcommon/";

		/// <summary>
		/// Controlier containing operations for MWServices_Employee.asmx
		/// </summary>
		public const string CTR_EMPLOYEE = "bxmwemployee/";

		/// <summary>
		/// Controlier containing operations for MWServices_ProductionOrderResource.asmx
		/// </summary>
		public const string CTR_PORESOURCE = "bxmwproductionorderresource/";

		/// <summary>
		/// Controlier containing operations for MWServices_Job.asmx
		/// </summary>
		public const string CTR_JOB = "bxmwjob/";

		/// <summary>
		/// Controlier containing operations for MWServices_Item.asmx
		/// </summary>
		public const string CTR_ITEM = "bxmwitem/";

		/// <summary>
		/// Controlier containing operations for MWServices_Warehouse.asmx
		/// </summary>
		public const string CTR_WAREHOUSE = "bxmwwarehouse/";

		/// <summary>
		/// Controlier containing operations for MWServices_ProductionOrder.asmx
		/// </summary>
		public const string CTR_PRODUCTIONORDER = "bxmwproductionorder/";

		/// <summary>
		/// Controlier containing operations for MWServices_BusinessPartner.asmx
		/// </summary>
		public const string CTR_BUSINESSPARTNER = "bxmwbusinesspartner";

		/// <summary>
		/// Controlier containing operations for BxCustomizationService.asmx
		/// </summary>
		public const string CTR_CUSTOMIZATION = "bxmwcustomization";

        /// <summary>
        /// Controlier containing operations for custom user queries
        /// </summary>
        public const string CTR_CUSTOMUSERQUERY = "bxmwuserquery";

        /// <summary>
        /// Controlier containing operations for customization stuff that can be called without having a user authenticated
        /// </summary>
        public const string CTR_CUSTOMUSERQUERYUNAUTHORIZED = "bxmwuserqueryunauthorized";

        /// <summary>
        /// Controlier containing operations for BxUserPrintingService.asmx
        /// </summary>
        public const string CTR_USERPRINTING = "bxmwuserprinting/";
		#endregion


		/// <summary>
		/// All connection settings go straight to the base class; this class keeps no state of its
		/// own.
		/// </summary>
		public MWClient(Uri serviceURL, string accessToken,
            string company, string username, string password, string isoLanguage, string deviceId,
            string processId, string processUser)
            : base(serviceURL, accessToken, company, username, password, isoLanguage, deviceId, processId, processUser)
		{

		}


		#region Admin
		/// <summary>
		/// Service To Retreive the Administration data.
		/// </summary>
		/// <returns>converted Administration object</returns>
		public AdminInfo GetAdminInfo(BLRequestContext request)
		{
			// No parameters: the bare common controller answers with the admin data.
			return Get<AdminInfo>(CTR_COMMON);
		}
        #endregion // Admin

        #region For SPMW-1 iOS Compatibility - Until Support for Multiple Clients is added
        /// <summary>
        /// This is a temporary operation used to retrieve the configuration file.
        /// </summary>
        /// <returns>Configuration data</returns>
        public Configuration GetConfiguration(BLRequestContext request)
        {
            // Name and value are the same word. The parameter name alone picks this operation on
            // the shared common controller.
            return Get<Configuration>(CTR_COMMON + CreateQueryParameters(
                    "configuration", "configuration"));
        }
        #endregion // For SPMW-1 iOS Compatibility 

        #region Common Methods

		/// <summary>
		/// Call this to get the Server's local time.
		/// </summary>
		/// <returns></returns>
		public Variant<System.DateTime> GetServerTime(BLRequestContext request)
		{
            // Same pattern: the "serverTime" name selects the operation, and the server's own time
            // comes back wrapped in a Variant.
            return Get<Variant<DateTime>>(CTR_COMMON + CreateQueryParameters("serverTime", "serverTime"));
		}

		/// <summary>
		/// Service To Retreive the Quit Message.
		/// </summary>
		public bool Quit(BLRequestContext request)
		{
            // The dummy name and value only select this operation; no real user is sent.
            return Get<bool>(CTR_COMMON + CreateQueryParameters("dummyUser", "dummy"));
		}
		#endregion Common Methods

		#region Employee Methods
		/// <summary>
		/// This methods is called during LogIn process to validate the user.
		/// </summary>
		/// <returns>converted Employee object</returns>
		public Employee GetEmployee(BLRequestContext request, string workerID)
		{
            // Every employee call shares one controller and is told apart only by its parameter
            // names, so those names must not change.
            return Get<Employee>(CTR_EMPLOYEE + CreateQueryParameters(
                "workerID", workerID));
		}

		/// <summary>
		/// This method is called to query all mobile enabled employees. Called during login process
		/// </summary>
		/// <returns>List of Employee object in the form of shared Entity</returns>
		public List<Employee> QueryAllMWEmployees(BLRequestContext request)
		{
            // Name and value are the same word again, so no filter value goes with this call.
            return Get<List<Employee>>(CTR_EMPLOYEE + CreateQueryParameters(
                "mwEmployees", "mwEmployees"));
		}

		/// <summary>
		/// This method is used to return count of Labours(Employees) assigned to a resource
		/// </summary>
		/// <param name="resourceIDToGetLaborCount"></param>
		/// <returns></returns>
		public Variant<int> GetLaborCount(BLRequestContext request, string resourceIDToGetLaborCount)
		{
            return Get<Variant<int>>(CTR_EMPLOYEE + CreateQueryParameters(
                "resourceIDToGetLaborCount", resourceIDToGetLaborCount));
		}

		/// <summary>
		/// This method is called to query employees for a specific resource.
		/// </summary>
		/// <param name="resourceIDToGetLabors">needed for where condition</param>
		/// <returns>list of employees found.</returns>
		public List<Employee> QueryLaborsForResource(BLRequestContext request, string resourceIDToGetLabors)
		{
            return Get<List<Employee>>(CTR_EMPLOYEE + CreateQueryParameters(
                "resourceIDToGetLabors", resourceIDToGetLabors));
		}

		#endregion Employee Methods

		#region ItemMethods
		/// <summary>
		/// This method is called to find an item with a serial number selected by a user.
		/// </summary>
		/// <param name="itemCode">itemno to query item with</param>
		/// <param name="serialNumber">SerialNumber to query item with</param>
		/// <param name="warehouse">warehouse code</param>
		/// <returns>Item found with the given search criteria</returns>
		public SerialBatchNumber GetSerialNumberForItem(BLRequestContext request, string itemCode, string serialNumber, string warehouse)
		{
            // Arguments alternate name, value. Keep them strictly in pairs, or every following
            // parameter shifts by one.
            return Get<SerialBatchNumber>(CTR_ITEM + CreateQueryParameters(
                "itemCode", itemCode, "serialNumber", serialNumber, "warehouse", warehouse));
		}

		/// <summary>
		/// This method is called to query all the batchnumbers for a specific item.
		/// </summary>
		/// <param name="itemCode">itemno needed for where condition</param>
		/// <returns>list of serial/batch numbers found.</returns>
		public List<SerialBatchNumber> QueryBatchNumbersForItem(BLRequestContext request, string itemCode, string warehouse)
		{
            // itemCode plus warehouse selects batch numbers, while itemCode alone returns the
            // item. The set of names decides the operation.
            return Get<List<SerialBatchNumber>>(CTR_ITEM + CreateQueryParameters(
                "itemCode", itemCode, "warehouse", warehouse));
		}


		public List<SerialBatchNumber> QueryBatchNumbersAutomatically(BLRequestContext request, decimal quantity)
		{
            return Get<List<SerialBatchNumber>>(CTR_ITEM + CreateQueryParameters(
                "quantity", quantity));
		}
		/// <summary>
		/// Called to query the item object for a particular item.
		/// </summary>
		/// <param name="itemCode">itemno to query item with</param>
		/// <returns>Item found with the given search criteria</returns>
		public Item GetItemByItemCode(BLRequestContext request, string itemCode)
		{
            return Get<Item>(CTR_ITEM + CreateQueryParameters("itemCode", itemCode));
		}

		/// <summary>
		/// This method is used to return count of Fixed Assets(OITM) assigned to a resource
		/// </summary>
		/// <param name="resourceIDToGetFixedAssetsCount"></param>
		/// <returns></returns>
		public Variant<int> GetFixedAssetsCount(BLRequestContext request, string resourceIDToGetFixedAssetsCount)
		{
            return Get<Variant<int>>(CTR_ITEM + CreateQueryParameters(
                "resourceIDToGetFixedAssetsCount", resourceIDToGetFixedAssetsCount));
		}

		/// <summary>
		/// This method is called to query fixed assets for a specific resource.
		/// </summary>
		public List<Item> QueryFixedAssetsForResource(BLRequestContext request, string resourceIDToGetFixedAssets)
		{
            return Get<List<Item>>(CTR_ITEM + CreateQueryParameters(
                "resourceIDToGetFixedAssets", resourceIDToGetFixedAssets));
		}

		/// <summary>
		/// Method used to get a list of all available items for sale with item quantities for specific warehouse.
		/// </summary>
		public List<Item> QueryAvailableItemsInWarehouse(BLRequestContext request, string whCodeForItems)
		{
            return Get<List<Item>>(CTR_ITEM + CreateQueryParameters(
                "whCodeForItems", whCodeForItems));
		}
		#endregion ItemMethods


		#region JobMethods
		/// <summary>
		/// This method is called to either create a job or update it with new information
		/// </summary>
		/// <param name="jobToCreateOrUpdate"></param>
		/// <returns></returns>
		public Job CreateOrUpdateJob(BLRequestContext request, Job jobToCreateOrUpdate)
		{
            // PUT sends the whole job as the body. Use the returned job, not the argument, for the
            // server's result.
            return Put<Job>(CTR_JOB, jobToCreateOrUpdate);
		}

		/// <summary>
		/// This method is called to query a job by its job id
		/// </summary>
		public Job GetJobByCode(BLRequestContext request, int jobID)
		{
            // The int is passed as an object value, as are the ints, dates, enums and decimals in
            // the calls below.
            return Get<Job>(CTR_JOB + CreateQueryParameters("jobID", jobID));
		}

		/// <summary>
		/// This method is called to query for the job minutes of an employee on a specific date.
		/// </summary>
		/// <param name="employeeID">Employee ID is used to query the job minutes</param>
		/// <param name="date">Date on which jobminutes needs to be calculated </param>
		public Variant<int> GetJobMinutesForEmployeeOnDate(BLRequestContext request, int employeeID, System.DateTime date)
		{
            // The DateTime goes into the query builder as is; CreateQueryParameters decides how it
            // is written.
            return Get<Variant<int>>(CTR_JOB + CreateQueryParameters("employeeID", employeeID, "date", date));
		}

		/// <summary>
		/// This method is used to query if a particular Job is already executed 
		/// </summary>
		public Variant<bool> IsJobAlreadyStarted(BLRequestContext request, string resourceID, int employeeID, string assetCode, int laborNumber)
		{
            // All four pairs are sent together; employeeID and laborNumber are ints, the others
            // strings.
            return Get<Variant<bool>>(CTR_JOB + CreateQueryParameters("resourceID", resourceID, "employeeID", employeeID, "assetCode", assetCode, "laborNumber", laborNumber));
		}

		/// <summary>
		/// This method is used to query if atlest on setup job exists for a ProductionOrderResource
		/// </summary>
		public Variant<bool> HasJobSetup(BLRequestContext request, string resourceIDToCheckHasSetup)
		{
            return Get<Variant<bool>>(CTR_JOB + CreateQueryParameters(
                "resourceIDToCheckHasSetup", resourceIDToCheckHasSetup));
		}

		/// <summary>
		/// This method is used to query if atleast one open setup job exists for a specified resourceid
		/// </summary>
		public Variant<bool> HasJobSetupOpen(BLRequestContext request, string resourceIDToCheckHasSetupOpen, string assetCode, int laborNumber)
		{
            return Get<Variant<bool>>(CTR_JOB + CreateQueryParameters(
                "resourceIDToCheckHasSetupOpen", resourceIDToCheckHasSetupOpen, "assetCode", assetCode, "laborNumber", laborNumber));
		}

		/// <summary>
		/// This method is used to query if atlest one precreated job exists for a ProductionOrderResource and Employee
		/// </summary>
		/// <param name="operationID">Runcrad+'.'+operationid is used to Query the job</param>
		/// <param name="employeeID"></param>
		public Variant<bool> HasPrecreatedJob(BLRequestContext request, string operationID, int employeeID)
		{
            return Get<Variant<bool>>(CTR_JOB + CreateQueryParameters(
                "operationID", operationID, "employeeID", employeeID));
		}
		#endregion JobMethods


		#region ProductionOrderResource Methods


		/// <summary>
		/// This method is called to query ProductionOrder Resource based on ProductionOrderResourceID
		/// </summary>
		public ProductionOrderResource GetProductionOrderResourceByID(BLRequestContext request, string resourceID)
		{
            return Get<ProductionOrderResource>(CTR_PORESOURCE + CreateQueryParameters(
                "resourceID", resourceID));
		}

		/// <summary>
		/// Method used to get a list of all resources with pending and executing status or one specific resource.
		/// </summary>
		public List<ProductionOrderResource> QueryActivePendingJobs(BLRequestContext request, int employeeIDForActivePendingJobs)
		{
            return Get<List<ProductionOrderResource>>(CTR_PORESOURCE + CreateQueryParameters(
                "employeeIDForActivePendingJobs", employeeIDForActivePendingJobs));
		}

		/// <summary>
		/// Method used to get a list of all available resources with pending status.
		/// </summary>
		public List<ProductionOrderResource> QueryAvailableResources(BLRequestContext request)
		{
            // The fixed -1 is sent as the value, and the "listForResource" name selects the
            // operation.
            return Get<List<ProductionOrderResource>>(CTR_PORESOURCE + CreateQueryParameters(
                "listForResource", -1));
		}

        public List<ProductionOrderResource> QueryResourcesByManyParameters(BLRequestContext request, UserQueryRequest uqRequestForFilteredResources)
        {
            // POST: the filter travels as the request body instead of query parameters.
            return Post<List<ProductionOrderResource>>(CTR_PORESOURCE, uqRequestForFilteredResources);
        }
		#endregion ProductionOrderResource Methods

		#region ProductionOrder Methods

		/// <summary>
		/// Method used to get the list of Materials for a given resource using ChildLevel = 0
		/// </summary>
		public List<JobMaterial> QueryMaterialsForResource(BLRequestContext request, string resourceIDForMaterials,
            BradeRex.JobTypes jobType, decimal productQuantity)
		{
            return Get<List<JobMaterial>>(CTR_PRODUCTIONORDER + CreateQueryParameters(
                "resourceIDForMaterials", resourceIDForMaterials, "jobType", jobType, "productQuantity", productQuantity));
		}

		/// <summary>
		/// Method used to get the list of co and bi products for a given Production Order Resource(any Co-Product or a By Product with ChildLevel = 0)
		/// </summary>
        public List<JobProduct> QueryByProductsForResource(BLRequestContext request, string resourceIDForByProducts,
            BradeRex.JobTypes jobType, decimal completedQuantity, decimal resourceQuantity)
		{
            // Four pairs: the enum and both decimals each follow their own name.
            return Get<List<JobProduct>>(CTR_PRODUCTIONORDER + CreateQueryParameters(
                "resourceIDForByProducts", resourceIDForByProducts, "jobType", jobType, "completedQuantity", completedQuantity,
                    "resourceQuantity", resourceQuantity));
		}

		/// <summary>
		/// Method used to get the main Product object for a given Production Order Resource
		/// </summary>
        public JobProduct GetMainProductForResource(BLRequestContext request, string resourceIDForMainProduct,
            BradeRex.JobTypes jobType, decimal completedQuantity, decimal resourceQuantity)
		{
            return Get<JobProduct>(CTR_PRODUCTIONORDER + CreateQueryParameters(
                "resourceIDForMainProduct", resourceIDForMainProduct, "jobType", jobType, "completedQuantity", completedQuantity,
                    "resourceQuantity", resourceQuantity));
		}
		#endregion ProductionOrder Methods

		#region Warehouse Methods
		/// <summary>
		/// Method used to get a list of all available warehouses
		/// </summary>
		public List<Warehouse> QueryAvailableWarehouses(BLRequestContext request)
		{
            // The same fixed -1 as QueryAvailableResources; the "listForWarehouses" name picks the
            // warehouse list.
            return Get<List<Warehouse>>(CTR_WAREHOUSE + CreateQueryParameters(
                "listForWarehouses", -1));
		}
		#endregion Warehouse Methods

		#region Customization Methods
		/// <summary>
        /// Returns all of the customization data.
		/// </summary>
        public CustomizationData GetCustomizationData(BLRequestContext request)
		{
            // DateTime.MinValue as sinceDate sets no date cutoff, and expandFileData asks for file
            // contents. CTR_CUSTOMIZATION has no trailing slash, so the query text follows the
            // name directly.
            return Get<CustomizationData>(CTR_CUSTOMIZATION + CreateQueryParameters(
                "sinceDate", DateTime.MinValue,
                "expandFileData", true));

		}
        
        /// <summary>
        /// The test is a case-sensitive substring match, so any query ID containing "LoginScreen"
        /// goes to the controller that needs no authenticated user. A null UserQueryID throws
        /// NullReferenceException.
        /// </summary>
        public UserQueryResults Customization_ExecuteUserQuery(BLRequestContext request, UserQueryRequest uqparams) {

            /*
             * Allows some things to call this during the login process without a fully authenticated user.
             */
            if (uqparams.UserQueryID.Contains("LoginScreen")) {
                return Post<UserQueryResults>(CTR_CUSTOMUSERQUERYUNAUTHORIZED, uqparams);
            } else {
                return Post<UserQueryResults>(CTR_CUSTOMUSERQUERY, uqparams);
            }
		}

        public List<CustomFieldDefintion> Customization_ResolveFieldDefinition(BLRequestContext request, 
            List<string> fieldNames) {

            // Names are joined with commas, e.g. ["T1.F1","T2.F2"] becomes "T1.F1,T2.F2". A name
            // that contains a comma splits in two, an empty list sends an empty value, and a null
            // list throws.
            return Get<List<CustomFieldDefintion>>(CTR_CUSTOMIZATION + CreateQueryParameters(
                "tableAndFieldnames", String.Join(",", fieldNames.ToArray())));
        }

		#endregion // CustomFields Methods 
        #region PrintingMethods

        public UserPrintingResults UserPrinting(BLRequestContext request, 
            UserPrintingRequest printingRequest) {

            // POST with the printing request as the body.
            return Post<UserPrintingResults>(CTR_USERPRINTING, printingRequest);   
        }

        #endregion

	}

}
