-- The database of the library: one SQLite file holds every table. Identities are
-- INTEGER PRIMARY KEY AUTOINCREMENT, so IDENT_CURRENT reads them from sqlite_sequence.
-- Stored procedures are rows of Procedures(Name, Body), run by the database stand-in.

CREATE TABLE CompanyInfo (
    CompanyID INTEGER PRIMARY KEY AUTOINCREMENT,
    CompanyName TEXT,
    LegalMan TEXT,
    ContactMan TEXT,
    ContactPhone TEXT,
    PurchaseContactMan TEXT,
    PurchaseContactPhone TEXT,
    Address TEXT,
    Fax TEXT,
    ZipCode TEXT,
    TaxNo TEXT,
    BankName TEXT,
    Account TEXT,
    TaxContactMan TEXT,
    Remark TEXT
);

CREATE TABLE CustomerInfo (
    CustomerID INTEGER PRIMARY KEY AUTOINCREMENT,
    MemberID INT,
    UserID INT,
    CustomerType INT,
    CustomerName TEXT,
    CustomerCode TEXT,
    CustomerShortName TEXT,
    ContactMan TEXT,
    MobilePhone TEXT,
    ContactPhone TEXT,
    Address TEXT,
    Email TEXT,
    QQ TEXT,
    AccountBank TEXT,
    AccountNo TEXT,
    TermOfReceive TEXT,
    Currency TEXT,
    TaxRate NUMERIC,
    PY TEXT,
    Remark TEXT,
    VendorName TEXT,
    VendorCode TEXT,
    ContactTitle TEXT,
    FaxNum TEXT
);

CREATE TABLE VendorInfo (
    VendorID INTEGER PRIMARY KEY AUTOINCREMENT,
    VendorName TEXT,
    VendorCode TEXT,
    ContactPhone TEXT,
    MobilePhone TEXT,
    Address TEXT,
    Email TEXT,
    FaxNum TEXT,
    ContactMan TEXT,
    ContactTitle TEXT,
    AccountBank TEXT,
    AccountNo TEXT,
    Py TEXT,
    Remark TEXT,
    ProductID INT,
    ProductName TEXT,
    ProductCode TEXT,
    ProductSpec TEXT
);

CREATE TABLE DealerInfo (
    DealerID INTEGER PRIMARY KEY AUTOINCREMENT,
    DealerName TEXT
);

CREATE TABLE UserInfo (
    UserID INTEGER PRIMARY KEY AUTOINCREMENT,
    MemberID INT,
    UserName TEXT,
    LoginName TEXT,
    PassWord TEXT,
    PassWord2 TEXT,
    UserType INT,
    LimitRowCount INT,
    Remark TEXT
);

CREATE TABLE MemberInfo (
    MemberID INTEGER PRIMARY KEY,
    MemberName TEXT,
    StartDate DATETIME,
    EndDate DATETIME,
    LastVisitorTime DATETIME,
    LoginTimes INT
);

CREATE TABLE LeaveMessage (
    MessageID INTEGER PRIMARY KEY AUTOINCREMENT,
    ContactMan TEXT,
    ContactEmail TEXT,
    MessageContent TEXT,
    IP TEXT
);

CREATE TABLE SysParam (
    ParamID INTEGER PRIMARY KEY AUTOINCREMENT,
    MemberID INT,
    ParamName TEXT,
    ParamValue TEXT
);

CREATE TABLE SysDeptInfo (
    DeptID INTEGER PRIMARY KEY AUTOINCREMENT,
    DeptName TEXT,
    DeptCode TEXT,
    ParentDeptID INT,
    Remark TEXT
);

CREATE TABLE SysRight (
    RightID INTEGER PRIMARY KEY AUTOINCREMENT,
    RightName TEXT,
    ParentRightID INT,
    Url TEXT,
    Remark TEXT,
    Pos INT,
    RightLevel INT,
    State INT
);

CREATE TABLE SysUserRight (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserID INT,
    RightID INT
);

CREATE TABLE SysUserRole (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserID INT,
    RoleID INT
);

CREATE TABLE SysRoleRight (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    RoleID INT,
    RightID INT
);

CREATE TABLE UserColumnWidth (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TableID INT,
    UserID INT,
    CustomID INT,
    Width INT
);

CREATE TABLE FieldCustom (
    CustomID INTEGER PRIMARY KEY AUTOINCREMENT,
    GroupID INT,
    FieldID INT,
    FieldName TEXT,
    FieldType INT,
    IsVisible INT,
    FieldTitle TEXT,
    FieldCustomTitle TEXT,
    ValueOption TEXT,
    ColorID INT,
    OrderNum INT,
    Remark TEXT
);

CREATE TABLE FieldCustomDefault (
    FieldID INTEGER PRIMARY KEY,
    FieldName TEXT,
    FieldType INT,
    IsVisible INT,
    FieldTitle TEXT
);
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (1, 'ProductName', 1, 1, '产品名称');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (2, 'ProductCode', 1, 1, '产品编码');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (3, 'ProductSpec', 1, 1, '规格');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (4, 'ProductModal', 1, 1, '型号');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (5, 'BarCode', 1, 1, '条码');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (6, 'Date1', 2, 0, '日期1');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (7, 'Date2', 2, 0, '日期2');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (8, 'CustomField1', 1, 0, '自定义1');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (9, 'CustomField2', 1, 0, '自定义2');
INSERT INTO FieldCustomDefault (FieldID,FieldName,FieldType,IsVisible,FieldTitle) VALUES (10, 'Remark', 1, 1, '备注');

CREATE TABLE ReportList (
    ReportID INTEGER PRIMARY KEY AUTOINCREMENT,
    MemberID INT,
    ReportTypeID INT,
    TwoTypeID INT,
    ReportName TEXT,
    ReportFilePath TEXT,
    ReportContent TEXT,
    AddDate DATETIME,
    IsDefault INT,
    OrderNo INT,
    PrintRowCount INT,
    UserID INT,
    Remark TEXT
);

CREATE TABLE INV_GoodsUnit (
    GoodsUnitID INTEGER PRIMARY KEY AUTOINCREMENT,
    GoodsUnitName TEXT,
    Remark TEXT
);

CREATE TABLE ProductSort (
    SortID INTEGER PRIMARY KEY AUTOINCREMENT,
    ParentSortID INT,
    SortName TEXT,
    SortCode TEXT,
    OrderNo INT,
    MemberID INT,
    Remark TEXT
);

CREATE TABLE EquipCategory (
    CategoryID INTEGER PRIMARY KEY AUTOINCREMENT,
    ParentCategoryID INT,
    CategoryName TEXT,
    CategoryCode TEXT,
    OrderNo INT,
    Remark TEXT,
    SortID INT,
    SortName TEXT
);

CREATE TABLE EquipStatus (
    StatusID INTEGER PRIMARY KEY AUTOINCREMENT,
    StatusName TEXT GENERATED ALWAYS AS (CategoryName),
    ParentStatusID INT,
    CategoryName TEXT,
    CategoryCode TEXT,
    OrderNo INT,
    Remark TEXT
);
INSERT INTO EquipStatus (StatusID,ParentStatusID,CategoryName,CategoryCode,OrderNo,Remark) VALUES (1, 0, '在用', '', 1, '');
INSERT INTO EquipStatus (StatusID,ParentStatusID,CategoryName,CategoryCode,OrderNo,Remark) VALUES (2, 0, '闲置', '', 2, '');
INSERT INTO EquipStatus (StatusID,ParentStatusID,CategoryName,CategoryCode,OrderNo,Remark) VALUES (3, 0, '维修', '', 3, '');
INSERT INTO EquipStatus (StatusID,ParentStatusID,CategoryName,CategoryCode,OrderNo,Remark) VALUES (4, 0, '报废', '', 4, '');

CREATE TABLE EquipInfo (
    EquipID INTEGER PRIMARY KEY AUTOINCREMENT,
    CategoryID INT,
    EquipCode TEXT,
    EquipName TEXT,
    VendorID INT,
    EquipModal TEXT,
    Weight NUMERIC,
    BuyDate DATETIME,
    UseDate DATETIME,
    BuyPrice NUMERIC,
    DeptID INT,
    EquipUser TEXT,
    Position TEXT,
    Status INT,
    UserID INT,
    AddDate DATETIME,
    Remark TEXT,
    PY TEXT
);

CREATE TABLE EquipFile (
    FileID INTEGER PRIMARY KEY AUTOINCREMENT,
    EquipID INT,
    FileTitle TEXT,
    FileContent TEXT,
    UserID INT,
    AddDate DATETIME,
    Remark TEXT
);

CREATE TABLE EquipImage (
    ImageID INTEGER PRIMARY KEY AUTOINCREMENT,
    EquipID INT,
    ImageTitle TEXT,
    Photo TEXT,
    UserID INT,
    AddDate DATETIME,
    Remark TEXT
);

CREATE TABLE EquipMoveStatus (
    StatusID INTEGER PRIMARY KEY,
    StatusName TEXT
);
INSERT INTO EquipMoveStatus (StatusID,StatusName) VALUES (1, '未提交');
INSERT INTO EquipMoveStatus (StatusID,StatusName) VALUES (2, '已提交');
INSERT INTO EquipMoveStatus (StatusID,StatusName) VALUES (9, '已审批');

CREATE TABLE EquipRepairStatus (
    StatusID INTEGER PRIMARY KEY,
    StatusName TEXT
);
INSERT INTO EquipRepairStatus (StatusID,StatusName) VALUES (1, '未提交');
INSERT INTO EquipRepairStatus (StatusID,StatusName) VALUES (2, '已提交');
INSERT INTO EquipRepairStatus (StatusID,StatusName) VALUES (9, '已处理');

CREATE TABLE EquipScrapStatus (
    StatusID INTEGER PRIMARY KEY,
    StatusName TEXT
);
INSERT INTO EquipScrapStatus (StatusID,StatusName) VALUES (1, '未提交');
INSERT INTO EquipScrapStatus (StatusID,StatusName) VALUES (2, '已提交');
INSERT INTO EquipScrapStatus (StatusID,StatusName) VALUES (9, '已审批');

CREATE TABLE EquipMove (
    MoveID INTEGER PRIMARY KEY AUTOINCREMENT,
    MoveDate DATETIME,
    MoveTitle TEXT,
    SourceDeptID INT,
    DestDeptID INT,
    UserID INT,
    Status INT,
    AddTime DATETIME,
    Remark TEXT,
    SubmitTime DATETIME,
    ExamUserID INT,
    ExamTime DATETIME,
    ExamIdea TEXT
);

CREATE TABLE EquipMoveDetail (
    DetailID INTEGER PRIMARY KEY AUTOINCREMENT,
    MoveID INT,
    EquipID INT,
    NewEquipUser TEXT,
    Remark TEXT,
    MoveTitle TEXT
);

CREATE TABLE EquipRepair (
    RepairID INTEGER PRIMARY KEY AUTOINCREMENT,
    RepairDate DATETIME,
    DeptID INT,
    EquipID INT,
    EquipPart TEXT,
    Symptom TEXT,
    Repairman TEXT,
    RepairmanPhone TEXT,
    Status INT,
    UserID INT,
    AddTime DATETIME,
    Remark TEXT,
    SubmitTime DATETIME,
    CauseOfFailure TEXT,
    TreatmentMeasures TEXT,
    Conclusion TEXT,
    RemainingProblems TEXT,
    ProcessingMan TEXT,
    ProcessingTime DATETIME
);

CREATE TABLE EquipScrap (
    ScrapID INTEGER PRIMARY KEY AUTOINCREMENT,
    ScrapDate DATETIME,
    DeptID INT,
    EquipID INT,
    ScrapTitle TEXT,
    Status INT,
    UserID INT,
    AddTime DATETIME,
    Remark TEXT,
    SubmitTime DATETIME,
    CauseOfFailure TEXT,
    TreatmentMeasures TEXT,
    Conclusion TEXT,
    RemainingProblems TEXT,
    ProcessingMan TEXT,
    ProcessingTime DATETIME,
    ExamUserID INT,
    ExamTime DATETIME
);

CREATE TABLE ProductInfo (
    ProductID INTEGER PRIMARY KEY AUTOINCREMENT,
    MemberID INT,
    SortID INT,
    ProductName TEXT,
    ProductCode TEXT,
    ProductSpec TEXT,
    ProductModal TEXT,
    PY TEXT,
    BarCode TEXT,
    GoodsUnitID INT,
    GoodsUnitID2 INT,
    GoodsUnitName TEXT,
    GoodsUnitName2 TEXT,
    StockPrice NUMERIC,
    UnitPrice NUMERIC,
    SalePrice NUMERIC,
    Price NUMERIC,
    TradePrice NUMERIC,
    BehalfPrice NUMERIC,
    OriginalPrice NUMERIC,
    Manufacturer TEXT,
    ProducingArea TEXT,
    Brand TEXT,
    MinInventory NUMERIC,
    MaxInventory NUMERIC,
    StorageID INT,
    CustomField1 TEXT,
    CustomField2 TEXT,
    CustomField3 TEXT,
    CustomField4 TEXT,
    CustomField5 TEXT,
    CustomField6 TEXT,
    CustomField7 TEXT,
    CustomField8 TEXT,
    CustomField9 TEXT,
    CustomField10 TEXT,
    CustomField11 TEXT,
    CustomField12 TEXT,
    CustomField13 TEXT,
    CustomField14 TEXT,
    CustomField15 TEXT,
    CustomField16 TEXT,
    CustomField17 TEXT,
    CustomField18 TEXT,
    CustomField19 TEXT,
    CustomField20 TEXT,
    CustomField21 TEXT,
    CustomField22 TEXT,
    CustomField23 TEXT,
    CustomField24 TEXT,
    CustomField25 TEXT,
    CustomField26 TEXT,
    CustomField27 TEXT,
    CustomField28 TEXT,
    CustomField29 TEXT,
    CustomField30 TEXT,
    Date1 DATETIME,
    Date2 DATETIME,
    ColorID INT,
    AddDate DATETIME,
    State INT DEFAULT 1,
    CanSell INT,
    ProductIntro TEXT,
    ProductImg TEXT,
    ProductSmallImg TEXT,
    ProductMiddleImg TEXT,
    ProductBigImg TEXT,
    ClickNum INT,
    OrderNum INT,
    StoreID INT,
    SalesCategoryID INT,
    Quantity NUMERIC,
    Remark TEXT
);

CREATE TABLE Inv_StorageInfo (
    StorageID INTEGER PRIMARY KEY AUTOINCREMENT,
    StorageName TEXT
);

CREATE TABLE Shop_Store (
    StoreID INTEGER PRIMARY KEY AUTOINCREMENT,
    StoreName TEXT,
    Street TEXT,
    PosX NUMERIC,
    PosY NUMERIC
);

CREATE TABLE Shop_SalesCategory (
    CategoryID INTEGER PRIMARY KEY AUTOINCREMENT,
    CategoryName TEXT
);

CREATE TABLE Inv_TransactionType (
    TransactionTypeID INTEGER PRIMARY KEY,
    TransactionTypeName TEXT
);
INSERT INTO Inv_TransactionType (TransactionTypeID,TransactionTypeName) VALUES (31, '销售出库');
INSERT INTO Inv_TransactionType (TransactionTypeID,TransactionTypeName) VALUES (32, '其他出库');

CREATE TABLE Inv_OutboundList (
    OutboundListID INTEGER PRIMARY KEY AUTOINCREMENT,
    OutboundListSN TEXT,
    OutboundListSN2 TEXT,
    MemberID INT,
    OrgID INT,
    OrgName TEXT,
    OutboundDate DATETIME,
    OutboundTypeID INT,
    Status INT,
    DealerID INT,
    SaleOrderSN TEXT,
    Consignee TEXT,
    ConsigneePhone TEXT,
    ConsigneeAddress TEXT,
    Quantity NUMERIC,
    Amount NUMERIC,
    TrackingNumber TEXT,
    ExpressCompanyID INT,
    ExpressCompany TEXT,
    RealFreight NUMERIC,
    ExpressBillImage TEXT,
    ExpressBillSmallImage TEXT,
    ExpressBillBigImage TEXT,
    Manager TEXT,
    MakeBillMan TEXT,
    UserID INT,
    UserName TEXT,
    SaleSource INT,
    OrderSN TEXT,
    Remark TEXT
);

CREATE TABLE Inv_OutboundList_Detail (
    DetailID INTEGER PRIMARY KEY AUTOINCREMENT,
    OutboundListID INT,
    OnhandDetailID INT,
    ProductID INT,
    VendorID INT,
    ProductName TEXT,
    ProductCode TEXT,
    ProductSpec TEXT,
    ProductModal TEXT,
    GoodsUnitID INT,
    GoodsUnitName TEXT,
    GoodsUnitName2 TEXT,
    StorageID INT,
    Quantity NUMERIC,
    Quantity2 NUMERIC,
    UnitPrice NUMERIC,
    Amount NUMERIC,
    GoodsSection TEXT,
    GoodsSectionGUID TEXT,
    BatchNo TEXT,
    PNs TEXT,
    SO_Header_ID INT,
    SO_Line_ID INT,
    Manufacturer TEXT,
    DocNumber TEXT,
    ProduceDate DATETIME,
    PeriodOfValidity DATETIME,
    Remark TEXT
);

CREATE TABLE tbOrderGoods (
    RecID INTEGER PRIMARY KEY AUTOINCREMENT,
    OrderID INT,
    VendorID INT,
    Quantity NUMERIC,
    UnitPrice NUMERIC,
    QuantityOfOut NUMERIC
);

CREATE TABLE ArticleType (
    ArticleTypeID INTEGER PRIMARY KEY AUTOINCREMENT,
    ArticleTypeName TEXT
);

CREATE TABLE ArticleInfo (
    ArticleID INTEGER PRIMARY KEY AUTOINCREMENT,
    ArticleTypeID INT,
    ArticleTitle TEXT,
    ArticleContent TEXT,
    AddDate DATETIME
);

CREATE TABLE Procedures (
    Name TEXT PRIMARY KEY,
    Body TEXT
);
-- Stored procedures: each body is a batch run with the caller's parameters; SELECT @name = expr
-- sets a parameter (or a local value) for the statements after it.

-- Makes a slip (Status 1, type 31, the next daily and yearly numbers) from a sale order's lines
-- that still have an open quantity, each named after its product; @Result is the new slip's ID,
-- 0 when nothing is open.
INSERT INTO Procedures (Name, Body) VALUES ('SP_OutboundList_Sale_Generate', '
SELECT @Result = CASE WHEN EXISTS (SELECT 1 FROM tbOrderGoods
    WHERE OrderID = @OrderID AND Quantity - IsNull(QuantityOfOut, 0) > 0) THEN 1 ELSE 0 END;
SELECT @Day = ''FH'' || strftime(''%Y%m%d'', GetDate());
SELECT @Year = strftime(''%Y'', GetDate());
INSERT INTO Inv_OutboundList (Status, OutboundTypeID, SaleOrderSN, OutboundDate, OutboundListSN, OutboundListSN2)
    SELECT 1, 31, @OrderID, GetDate(),
        @Day || substr(''000'' || (IsNull((SELECT CAST(substr(Max(OutboundListSN), 11) AS INTEGER)
            FROM Inv_OutboundList WHERE OutboundListSN LIKE @Day || ''%''), 0) + 1), -3),
        @Year || substr(''000000'' || (IsNull((SELECT CAST(substr(Max(OutboundListSN2), 5) AS INTEGER)
            FROM Inv_OutboundList WHERE OutboundListSN2 LIKE @Year || ''%''), 0) + 1), -6)
    WHERE @Result = 1;
SELECT @Result = CASE WHEN @Result = 1 THEN SCOPE_IDENTITY() ELSE 0 END;
INSERT INTO Inv_OutboundList_Detail (OutboundListID, VendorID, ProductName, ProductCode, ProductSpec, Quantity, UnitPrice, Amount, SO_Header_ID, SO_Line_ID)
    SELECT @Result, G.VendorID, V.ProductName, V.ProductCode, V.ProductSpec, G.Quantity - IsNull(G.QuantityOfOut, 0), G.UnitPrice,
        (G.Quantity - IsNull(G.QuantityOfOut, 0)) * G.UnitPrice, G.OrderID, G.RecID
    FROM tbOrderGoods G LEFT JOIN VendorInfo V ON G.VendorID = V.VendorID
    WHERE G.OrderID = @OrderID AND G.Quantity - IsNull(G.QuantityOfOut, 0) > 0 AND @Result > 0
    ORDER BY G.RecID;
');

-- Posts a slip (Status 9, its quantities added to the sale-order lines) when every line fits
-- its sale-order line's open quantity: @Result 1. Else nothing changes, @Result 0, and
-- @VerifyMsg names each product that does not fit.
INSERT INTO Procedures (Name, Body) VALUES ('SP_Outbound_Quantity_Verify', '
SELECT @Result = CASE WHEN EXISTS (SELECT 1 FROM Inv_OutboundList_Detail A, tbOrderGoods C
    WHERE A.SO_Line_ID = C.RecID AND A.Quantity > C.Quantity - IsNull(C.QuantityOfOut, 0)
    AND A.OutboundListID = @OutboundListID) THEN 0 ELSE 1 END;
SELECT @VerifyMsg = IsNull((SELECT group_concat(Msg, '''') FROM (
    SELECT ''商品：'' || B.ProductName || ''的出库数量:'' || A.Quantity || ''大于了销售订单的可出库数量：''
        || (C.Quantity - IsNull(C.QuantityOfOut, 0)) || ''，请调整！'' || char(13, 10) AS Msg
    FROM Inv_OutboundList_Detail A, VendorInfo B, tbOrderGoods C
    WHERE A.VendorID = B.VendorID AND A.SO_Line_ID = C.RecID
    AND A.Quantity > C.Quantity - IsNull(C.QuantityOfOut, 0) AND A.OutboundListID = @OutboundListID
    ORDER BY A.DetailID)), '''');
UPDATE tbOrderGoods SET QuantityOfOut = IsNull(QuantityOfOut, 0) + (SELECT Sum(D.Quantity)
    FROM Inv_OutboundList_Detail D WHERE D.OutboundListID = @OutboundListID AND D.SO_Line_ID = tbOrderGoods.RecID)
    WHERE @Result = 1 AND RecID IN (SELECT SO_Line_ID FROM Inv_OutboundList_Detail WHERE OutboundListID = @OutboundListID);
UPDATE Inv_OutboundList SET Status = 9 WHERE OutboundListID = @OutboundListID AND @Result = 1;
');

-- Takes a posted slip (Status 9) back to Status 1, its quantities off the sale-order lines:
-- @Result 1. Any other slip is left as it is: @Result 0.
INSERT INTO Procedures (Name, Body) VALUES ('SP_OutboundList_Revoke', '
SELECT @Result = CASE WHEN EXISTS (SELECT 1 FROM Inv_OutboundList
    WHERE OutboundListID = @OutboundListID AND Status = 9) THEN 1 ELSE 0 END;
UPDATE tbOrderGoods SET QuantityOfOut = IsNull(QuantityOfOut, 0) - (SELECT Sum(D.Quantity)
    FROM Inv_OutboundList_Detail D WHERE D.OutboundListID = @OutboundListID AND D.SO_Line_ID = tbOrderGoods.RecID)
    WHERE @Result = 1 AND RecID IN (SELECT SO_Line_ID FROM Inv_OutboundList_Detail WHERE OutboundListID = @OutboundListID);
UPDATE Inv_OutboundList SET Status = 1 WHERE OutboundListID = @OutboundListID AND @Result = 1;
');
