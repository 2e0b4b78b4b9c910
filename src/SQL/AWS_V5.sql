-- AWS_V5 数据库结构
-- IO配置：每行一个PLC寄存器，按机台(machine_id)与分组(io_group: INCH_ON_T, INCH_OFF_T, S_OV_T, OTHER)读取
CREATE TABLE IF NOT EXISTS io_config (
    id serial PRIMARY KEY,
    machine_id varchar(10) NOT NULL,
    io_group varchar(20) NOT NULL,
    io_name varchar(100) NOT NULL,
    io_address varchar(10) NOT NULL,
    io_value numeric(18, 2)
);
