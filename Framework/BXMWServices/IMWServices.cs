// The middleware service contract the app logic calls (implemented by the REST client EldeLin.MWClient).
using System.Collections.Generic;
using BLServicesBaseInterfaces;
using BradeRex;
using BxServiceCommon.Data;

namespace BXMWServices
{
	/// <summary>
	/// Every call takes the request context first. Scalar answers come as Variant&lt;T&gt;, whose
	/// implicit conversion turns a null Variant into default(T).
	/// </summary>
	public interface IMWServices
	{
		AdminInfo GetAdminInfo(BLRequestContext request);
		Configuration GetConfiguration(BLRequestContext request);
		Variant<System.DateTime> GetServerTime(BLRequestContext request);
		bool Quit(BLRequestContext request);
		Employee GetEmployee(BLRequestContext request, string workerID);
		Variant<int> GetLaborCount(BLRequestContext request, string resourceIDToGetLaborCount);
		List<Employee> QueryLaborsForResource(BLRequestContext request, string resourceIDToGetLabors);
		SerialBatchNumber GetSerialNumberForItem(BLRequestContext request, string itemCode, string serialNumber, string warehouse);
		List<SerialBatchNumber> QueryBatchNumbersForItem(BLRequestContext request, string itemCode, string warehouse);
		/// <summary>
		/// Takes only a quantity, with no item code or warehouse, unlike QueryBatchNumbersForItem.
		/// </summary>
		List<SerialBatchNumber> QueryBatchNumbersAutomatically(BLRequestContext request, decimal quantity);
		Item GetItemByItemCode(BLRequestContext request, string itemCode);
		Variant<int> GetFixedAssetsCount(BLRequestContext request, string resourceIDToGetFixedAssetsCount);
		List<Item> QueryFixedAssetsForResource(BLRequestContext request, string resourceIDToGetFixedAssets);
		List<Item> QueryAvailableItemsInWarehouse(BLRequestContext request, string whCodeForItems);
		Job CreateOrUpdateJob(BLRequestContext request, Job jobToCreateOrUpdate);
		Job GetJobByCode(BLRequestContext request, int jobID);
		Variant<int> GetJobMinutesForEmployeeOnDate(BLRequestContext request, int employeeID, System.DateTime date);
		/// <summary>
		/// The start check is keyed by resource, employee, asset code and labor number together.
		/// </summary>
		Variant<bool> IsJobAlreadyStarted(BLRequestContext request, string resourceID, int employeeID, string assetCode, int laborNumber);
		Variant<bool> HasJobSetup(BLRequestContext request, string resourceIDToCheckHasSetup);
		Variant<bool> HasJobSetupOpen(BLRequestContext request, string resourceIDToCheckHasSetupOpen, string assetCode, int laborNumber);
		Variant<bool> HasPrecreatedJob(BLRequestContext request, string operationID, int employeeID);
		ProductionOrderResource GetProductionOrderResourceByID(BLRequestContext request, string resourceID);
		List<ProductionOrderResource> QueryActivePendingJobs(BLRequestContext request, int employeeIDForActivePendingJobs);
		/// <summary>
		/// The filter travels as a UserQueryRequest, the same named-parameter form the
		/// customization queries use.
		/// </summary>
		List<ProductionOrderResource> QueryResourcesByManyParameters(BLRequestContext request, UserQueryRequest uqRequestForFilteredResources);
		/// <summary>
		/// Materials are looked up per job type and scaled by productQuantity; the two methods
		/// after it take completed and resource quantities instead.
		/// </summary>
		List<JobMaterial> QueryMaterialsForResource(BLRequestContext request, string resourceIDForMaterials, BradeRex.JobTypes jobType, decimal productQuantity);
		List<JobProduct> QueryByProductsForResource(BLRequestContext request, string resourceIDForByProducts, BradeRex.JobTypes jobType, decimal completedQuantity, decimal resourceQuantity);
		JobProduct GetMainProductForResource(BLRequestContext request, string resourceIDForMainProduct, BradeRex.JobTypes jobType, decimal completedQuantity, decimal resourceQuantity);
		List<Warehouse> QueryAvailableWarehouses(BLRequestContext request);
		/// <summary>
		/// These last three match ICustomServiceFunctions and ICustomServicePrinting except for the
		/// request context, so an adapter can forward to them.
		/// </summary>
		CustomizationData GetCustomizationData(BLRequestContext request);
		UserQueryResults Customization_ExecuteUserQuery(BLRequestContext request, UserQueryRequest uqparams);
		UserPrintingResults UserPrinting(BLRequestContext request, UserPrintingRequest printingRequest);
	}
}
