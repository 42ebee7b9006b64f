using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// Identification of the unit: manufacturer name and address, part and serial numbers, software
  /// identification, manufacturing date and approval number.
  /// </summary>
  public class VuIdentificationDefinition : IVuIdentificationDefinition
    {
        /// <summary>
        /// Each field uses its own wrapper type, so two fields can't be swapped by mistake even
        /// when their underlying values share a type.
        /// </summary>
        private VuManufacturerNameDefinition vuManufacturerName;
        private VuManufacturerAddressDefinition vuManufacturerAddress;
        private VuPartNumberDefinition vuPartNumber;
        private VuSerialNumberDefinition vuSerialNumber;
        private VuSoftwareIdentificationDefinition vuSoftwareIdentification;
        private VuManufacturingDateDefinition vuManufacturingDate;
        private VuApprovalNumberDefinition vuApprovalNumber;

        /// <summary>
        /// Name of vehicle unit manufacturer
        /// </summary>
        public VuManufacturerNameDefinition VuManufacturerName
        {
            get { return vuManufacturerName; }
            set { vuManufacturerName = value; }
        }
        
        /// <summary>
        /// Address of vehicle unit manufacturer
        /// </summary>
        public VuManufacturerAddressDefinition VuManufacturerAddress
        {
            get { return vuManufacturerAddress; }
            set { vuManufacturerAddress = value; }
        }

        /// <summary>
        /// Vehicle unit part number
        /// </summary>
        public VuPartNumberDefinition VuPartNumber
        { 
            get { return vuPartNumber; } 
            set { vuPartNumber = value; }
        }
        
        /// <summary>
        /// Vehicle unit serial number 
        /// </summary>
        public VuSerialNumberDefinition VuSerialNumber
        { 
            get { return vuSerialNumber; }
            set { vuSerialNumber = value; }
        }
        
        /// <summary>
        /// Vehicle unit software identification
        /// </summary>
        public VuSoftwareIdentificationDefinition VuSoftwareIdentification
        { 
            get { return vuSoftwareIdentification; } 
            set { vuSoftwareIdentification = value; }
        }
        
        /// <summary>
        /// Vehicle unit manufacturing date 
        /// </summary>
        public VuManufacturingDateDefinition VuManufacturingDate
        { 
            get { return vuManufacturingDate; }
            set { vuManufacturingDate = value; }
        }
        
        /// <summary>
        /// Vehicle unit approval number
        /// </summary>
        public VuApprovalNumberDefinition VuApprovalNumber
        { 
            get { return vuApprovalNumber; } 
            set { vuApprovalNumber = value; }
        }  
        
        /// <summary>
        /// Fully populating constructor 
        /// </summary>
        /// <param name="name">Name of vehicle unit manufacturer</param>
        /// <param name="address">Address of vehicle unit manufacturer</param>
        /// <param name="partNum">Vehicle unit part number</param>
        /// <param name="serialNum">Vehicle unit serial number</param>
        /// <param name="softwareId">Vehicle unit software identification</param>
        /// <param name="manufDate">Vehicle unit manufacturing date</param>
        /// <param name="apprNum">Vehicle unit approval number</param>
        public VuIdentificationDefinition(VuManufacturerNameDefinition name, VuManufacturerAddressDefinition address,
                                          VuPartNumberDefinition partNum, VuSerialNumberDefinition serialNum,
                                          VuSoftwareIdentificationDefinition softwareId, VuManufacturingDateDefinition manufDate, 
                                          VuApprovalNumberDefinition apprNum)
        {
            // The values are stored by reference and not checked.
            vuManufacturerName = name;
            vuManufacturerAddress = address;
            vuPartNumber = partNum;
            vuSerialNumber = serialNum;
            vuSoftwareIdentification = softwareId;
            vuManufacturingDate = manufDate;
            vuApprovalNumber = apprNum;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <remarks>
        /// Re-assignment via properties is possible.
        /// </remarks>
        public VuIdentificationDefinition()
    {
      // Each wrapper's own default constructor fills in its inner value, so nothing reached from
      // this object is null after default construction.
      vuManufacturerName = new VuManufacturerNameDefinition();
      vuManufacturerAddress = new VuManufacturerAddressDefinition();
      vuPartNumber = new VuPartNumberDefinition();
      vuSerialNumber = new VuSerialNumberDefinition();
      vuSoftwareIdentification = new VuSoftwareIdentificationDefinition();
      vuManufacturingDate = new VuManufacturingDateDefinition();
      vuApprovalNumber = new VuApprovalNumberDefinition();
    }
  }
}
