-- The tables of the HR system that EncryptData reads and writes: one for each entity, with the
-- entity's property names. Guids are CHAR(36); salary figures are VARCHAR, as they hold cipher text.

CREATE FUNCTION newid() RETURNS CHAR(36) RETURN UUID();

CREATE TABLE hrEmployee (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    EmployeeCode VARCHAR(50)
);

CREATE TABLE salBaseSalary (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    EmployeeID CHAR(36),
    BaseSalary VARCHAR(255),
    BaseSalaryHou VARCHAR(255),
    PositiveBaseSalary VARCHAR(255),
    EffectDate DATETIME,
    ExpireDate DATETIME NULL,
    CommissionCoff DECIMAL(18, 4),
    AddTime DATETIME,
    AddUser CHAR(36)
);

CREATE TABLE salSalaryInterception (
    InterceptionId CHAR(36) NOT NULL PRIMARY KEY,
    EmployeeId CHAR(36),
    year INT,
    month INT,
    Flag INT,
    InterceptionSum VARCHAR(255),
    Des VARCHAR(500),
    AddTime DATETIME,
    AddUser CHAR(36)
);

CREATE TABLE salSalaryReissue (
    reissueId CHAR(36) NOT NULL PRIMARY KEY,
    EmployeeId CHAR(36),
    year INT,
    month INT,
    reissueYear INT,
    reissueMonth INT,
    Flag INT,
    reissueSum VARCHAR(255),
    Des VARCHAR(500),
    AddTime DATETIME,
    AddUser CHAR(36)
);

CREATE TABLE salOvertimeFee (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    EmployeeID CHAR(36),
    workDayOvertimeFee VARCHAR(255),
    weekDayOvertimeFee VARCHAR(255),
    holidayOvertimeFee VARCHAR(255),
    dutyFee VARCHAR(255),
    meetingsOvertimeFee VARCHAR(255),
    overtimeFeeTotal VARCHAR(255),
    year INT,
    month INT,
    des VARCHAR(500),
    AddTime DATETIME,
    AddUser CHAR(36)
);

CREATE TABLE salBasicSubsidy (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    EmployeeID CHAR(36),
    houseSubsidy VARCHAR(255),
    communicationSubsidy VARCHAR(255),
    diningSubsidy VARCHAR(255),
    travelSubsidy VARCHAR(255),
    otherSubsidy VARCHAR(255),
    fixedSubsidy VARCHAR(255),
    subsidyTotal VARCHAR(255),
    startDate DATETIME,
    endDate DATETIME,
    des VARCHAR(500),
    AddTime DATETIME,
    AddUser CHAR(36)
);

CREATE TABLE salLargeClassBonus (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    EmployeeID CHAR(36),
    largeClassBonus VARCHAR(255),
    year INT,
    month INT,
    des VARCHAR(500),
    AddTime DATETIME,
    AddUser CHAR(36)
);

CREATE TABLE salPerformanceBonus (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    EmployeeID CHAR(36),
    projectBonus VARCHAR(255),
    quarterBonus VARCHAR(255),
    yearendBonus VARCHAR(255),
    otherBonus VARCHAR(255),
    bonusTotal VARCHAR(255),
    year INT,
    month INT,
    des VARCHAR(500),
    AddTime DATETIME,
    AddUser CHAR(36)
);

CREATE TABLE salSalarylErrorLog (
    moduleName VARCHAR(255),
    className VARCHAR(255),
    methodName VARCHAR(255),
    errMsg TEXT,
    errDate DATETIME
);

CREATE TABLE salSalaryUserJoin (
    ID CHAR(36) NOT NULL PRIMARY KEY,
    UserID CHAR(36),
    UserPwd VARCHAR(255)
);
