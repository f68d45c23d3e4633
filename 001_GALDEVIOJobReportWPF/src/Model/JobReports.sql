-- Schema of the job report database (engraveprot.db) that the machine software writes and
-- JobReportsDbAccessor reads, at database version 58014 (the last step of ConvertDB).
-- Times are text "yyyy-MM-dd HH:mm:ss" (compared as text); BOOLEAN/YESNO columns hold 0/1.
-- Child rows are removed with their job (ON DELETE CASCADE, with PRAGMA foreign_keys on).

CREATE TABLE versions (
    version_id          integer PRIMARY KEY,
    version_comments    text,
    version_byscript    text
);

CREATE TABLE jobs (
    job_id                          integer PRIMARY KEY AUTOINCREMENT,
    job_name                        text,
    engrave_time_start              text,
    engrave_time_stop               text,
    device_name                     text,
    host_name                       text,
    user_name                       text,
    laser_power_min                 text,
    laser_power_max                 text,
    warnings                        text,
    job_status                      text,
    delayed_rows                    integer DEFAULT 0,
    is_multibeam                    BOOLEAN DEFAULT 0,
    nrofchannels                    integer DEFAULT 0,
    engraving_steps                 integer DEFAULT 0,
    nrofusedchannels_min            integer DEFAULT 0,
    nrofusedchannels_max            integer DEFAULT 0,
    job_type                        integer DEFAULT 0,
    open_whole_area                 real DEFAULT 0,
    general_unit                    integer DEFAULT 0,
    job_status_enum                 integer DEFAULT -1,
    industry_sector_machine_type    integer DEFAULT 0,
    machine_serial                  text,
    exposer_intensity               DOUBLE DEFAULT 0,
    exposing_time                   DOUBLE DEFAULT 0,
    output_technology_type          integer DEFAULT 0,
    additional_endocer_0offset      real DEFAULT 0,
    job_order_number                text,
    bestimage_version               text,
    humidity_percent                double,
    enviromentment_temperature      double,
    skip_full_areas                 integer DEFAULT -1,
    mill_full_areas_after_engrave   integer DEFAULT -1,
    hoover_after_engrave            integer DEFAULT -1
);

CREATE TABLE device_param (
    job_id                  integer,
    mode                    integer DEFAULT 0,
    retainer                integer DEFAULT 0,
    retainer_size_left      real DEFAULT 0,
    retainer_size_right     real DEFAULT 0,
    circum                  real DEFAULT 0,
    width                   real DEFAULT 0,
    test_output             BOOLEAN DEFAULT 0,
    fast_advance            BOOLEAN DEFAULT 0,
    blowup_sleeve           BOOLEAN DEFAULT 0,
    poweroff_after          BOOLEAN DEFAULT 0,
    move_after_engrave      integer DEFAULT 0,
    move_after_engrave_pos  real DEFAULT 0,
    power_on_at             text,
    move_head_thickness     real DEFAULT 0,
    move_head_circum        real DEFAULT 0,
    device_graph            text,
    mask_expose_mode        int DEFAULT 0,
    uv_exposer_option       BOOLEAN DEFAULT 0,
    puls_extention_option   BOOLEAN DEFAULT 0,
    FOREIGN KEY (job_id) REFERENCES jobs(job_id) ON DELETE CASCADE ON UPDATE CASCADE
);

CREATE TABLE objects (
    sep_id              integer PRIMARY KEY AUTOINCREMENT,
    job_id              integer,
    separation          text,
    name                text,
    width               real,
    height              real,
    resx                real,
    resy                real,
    drop_orientation    integer DEFAULT 0,
    drop_offset         real DEFAULT 0,
    open_area           real DEFAULT 0,
    remarks             text,
    calib_name          text,
    type                integer DEFAULT 0,
    FOREIGN KEY (job_id) REFERENCES jobs(job_id) ON DELETE CASCADE ON UPDATE CASCADE
);

CREATE TABLE output_param (
    sep_id                      integer,
    mode                        integer DEFAULT 0,
    engr_print_methode          integer DEFAULT 0,
    print_medium                integer DEFAULT 0,
    pre_proc                    integer DEFAULT 0,
    screen_type                 integer DEFAULT 0,
    print_material              text,
    mesh                        integer DEFAULT 0,
    thickness                   real DEFAULT 0,
    engr_startx                 real DEFAULT 0,
    engr_starty                 real DEFAULT 0,
    engr_width                  real DEFAULT 0,
    engr_hight                  real DEFAULT 0,
    dev_speed                   real DEFAULT 0,
    dev_speed_unit              integer DEFAULT 0,
    dev_depth_pwrlimit          real DEFAULT 0,
    dev_pulse_length            real DEFAULT 0,
    dev_focus                   real DEFAULT 0,
    dev_focus_user_adjustable   YESNO DEFAULT 0,
    file_width                  real DEFAULT 0,
    file_height                 real DEFAULT 0,
    file_scalex                 real DEFAULT 100,
    file_scaley                 real DEFAULT 100,
    file_drop_offset            real DEFAULT 0,
    file_begin_at               real DEFAULT 0,
    file_begin_at_y             real DEFAULT 0,
    engr_flipmode               integer DEFAULT 0,
    material_graph              text,
    repeats_per_circum          int DEFAULT 1,
    expose_intensity            double DEFAULT 75,
    output_technology_type      int DEFAULT 15,
    FOREIGN KEY (sep_id) REFERENCES objects(sep_id) ON DELETE CASCADE ON UPDATE CASCADE
);

CREATE TABLE raster_param (
    sep_id                              integer,
    mode                                integer DEFAULT 0,
    correction                          integer DEFAULT 0,
    resx                                real DEFAULT 0,
    resy                                real DEFAULT 0,
    lines                               real DEFAULT 0,
    raster_level                        real DEFAULT 0,
    angle                               real DEFAULT 0,
    form_factor                         real DEFAULT 0,
    graph_data                          text,
    dotgain_graph_data                  text,
    raster_frame_x                      DOUBLE DEFAULT 0,
    raster_frame_y                      DOUBLE DEFAULT 0,
    raster_use_framing                  BOOLEAN DEFAULT 0,
    raster_use_pointlimit               boolean DEFAULT 0,
    raster_pointlimit                   double DEFAULT 0,
    raster_use_noise                    boolean DEFAULT 0,
    raster_noise_intensity              integer DEFAULT 0,
    raster_noise_shading_min            integer DEFAULT 0,
    raster_noise_shading_max            integer DEFAULT 0,
    raster_use_jitter                   boolean DEFAULT 0,
    raster_jitter_intensity             integer DEFAULT 0,
    raster_jitter_dotsize_min           integer DEFAULT 0,
    raster_jitter_dotsize_max           integer DEFAULT 0,
    raster_dot_shape                    integer DEFAULT 0,
    raster_dot_drop                     integer DEFAULT 0,
    raster_dot_free_space               double DEFAULT 0,
    raster_dotfile_name                 text,
    raster_dotsbelow_optimization_type  int DEFAULT 0,
    raster_dotsbelow_optimization_value double DEFAULT 5,
    FOREIGN KEY (sep_id) REFERENCES objects(sep_id) ON DELETE CASCADE ON UPDATE CASCADE
);

CREATE TABLE flexo_param (
    sep_id                              integer,
    relief_depth                        real DEFAULT 0,
    relief_first_step_0                 real DEFAULT 0,
    relief_first_step_100               real DEFAULT 0,
    relief_plateau                      real DEFAULT 0,
    relief_angle_0                      real DEFAULT 0,
    relief_angle_100                    real DEFAULT 0,
    relief_first_step_gain_lr           real DEFAULT 0,
    relief_first_step_gain_ud           real DEFAULT 0,
    relief_use_undercut                 BOOLEAN DEFAULT 0,
    relief_undercut_max_value           real DEFAULT 0,
    relief_undercut_graph_data          text,
    relief_use_linework                 BOOLEAN DEFAULT 0,
    relief_linework_value_for_undercut  real DEFAULT 0,
    relief_linework_firststep           real DEFAULT 0,
    relief_linework_contour             real DEFAULT 0,
    relief_linework_angle               real DEFAULT 0,
    relief_linework_distance            real DEFAULT 0,
    gravure_depth                       real DEFAULT 0,
    gravure_angle_x                     real DEFAULT 0,
    gravure_angle_y                     real DEFAULT 0,
    gravure_size_x                      real DEFAULT 0,
    gravure_size_y                      real DEFAULT 0,
    gravure_use_autocalc_x              BOOLEAN DEFAULT 0,
    gravure_use_autocalc_y              BOOLEAN DEFAULT 0,
    gravure_dotsize_x                   real DEFAULT 0,
    gravure_dotsize_y                   real DEFAULT 0,
    gravure_falloff_mode                integer DEFAULT 0,
    gravure_falloff_data                text,
    FOREIGN KEY (sep_id) REFERENCES objects(sep_id) ON DELETE CASCADE ON UPDATE CASCADE
);

CREATE TABLE printform_measure_params (
    job_id                      integer,
    tolerance                   real DEFAULT 0,
    sensor_resolution           real DEFAULT 0,
    ref_pulse_desired_circum    integer DEFAULT 0,
    min_value                   integer DEFAULT 0,
    max_value                   integer DEFAULT 0,
    FOREIGN KEY (job_id) REFERENCES jobs(job_id) ON DELETE CASCADE ON UPDATE CASCADE
);

CREATE TABLE printform_measure_params_data (
    job_id              integer,
    x_pos               real DEFAULT 0,
    row_measure_data    text,
    FOREIGN KEY (job_id) REFERENCES jobs(job_id) ON DELETE CASCADE ON UPDATE CASCADE
);

CREATE TABLE marking_object_param (
    sep_id                      integer,
    marking_use                 integer DEFAULT 0,
    marking_type                integer DEFAULT 0,
    marking_mode                integer DEFAULT 0,
    marking_orientation         integer DEFAULT 0,
    auto_order_offset           boolean DEFAULT 0,
    additional_register_mark    boolean DEFAULT 0,
    register_mark_frame         boolean DEFAULT 0,
    invert_marking              boolean DEFAULT 0,
    binding_index               integer DEFAULT 0,
    seq_number                  integer DEFAULT 0,
    offset_y                    REAL,
    stroke_width                REAL,
    FOREIGN KEY (sep_id) REFERENCES objects(sep_id) ON DELETE CASCADE ON UPDATE CASCADE
);

CREATE TABLE inlay_object_param (
    sep_id              integer,
    inlay_type          integer DEFAULT 0,
    flip_mode           integer DEFAULT 0,
    display_mode        integer DEFAULT 0,
    printing_mode       integer DEFAULT 0,
    auto_positioning    boolean DEFAULT 0,
    logo_name           text,
    depth_percent       real,
    start_x             real,
    start_y             real,
    width               real,
    height              real,
    gap_width           real,
    inlay_text          text,
    FOREIGN KEY (sep_id) REFERENCES objects(sep_id) ON DELETE CASCADE ON UPDATE CASCADE
);

INSERT INTO versions (version_id, version_comments, version_byscript) VALUES (58014, '5.80.07: schema of this program version', 'True');
